/*
 * Makes Marceline unseen for a limited time by clearing canBeSeen and fading her material's
 * opacity. Activate starts a looping sound and a fade to the invisible value; UpdateAbility counts
 * time, starts a flashing warning partway through, and ends the ability on timeout or when she
 * attacks. Deactivate stops all coroutines, fades back to the original opacity and starts a
 * cooldown. WaitAndFade and m_isFading keep two fades from overlapping.
 */
using System.Collections;
using UnityEngine;

namespace Sellaren.SelveNex {
	public class MarcelineInvisibilityAbility : BaseAbility {
		[SerializeField] Material m_marcelineMaterial;
		[SerializeField] float m_totalInvisibleTime = 10f;
		[SerializeField] float m_startAppearingTime = 6f;

		[SerializeField] float m_flashTime = 0.25f;
		[SerializeField] [Tooltip("This is the Opacity value in Marceline's material (not necessarily between 0-1).")]
		float m_invisibleOpacityValue = 0.1f;
		[SerializeField] [Tooltip("This is the Opacity value in Marceline's material (not necessarily between 0-1).")]
		float m_appearOpacityValue = 0.5f;
		[SerializeField] float m_fadeTime = 0.5f;
		[SerializeField] float m_cooldown = 2f;

		float m_invisibilityTimer;

		[SerializeField] string m_sndInvisibleLoopEvent;
		int m_sndInvisibleLoopEventID;

		[SerializeField] string m_sndBecomingVisibleEvent;
		int m_sndBecomingVisibleEventID;

		int m_propOpacityID;
		/// <summary>
		/// Opacity read from the material in Awake; fades back end on it and ResetInvisibility
		/// restores it.
		/// </summary>
		float m_initialFadeValue;
		bool m_isFading;

		bool m_canTrigger = true;

		bool m_startedAppearing;

		ATPlayerPawn m_marcelinePawn = null;
		ATPlayerController m_marcelineController = null;

		void Awake() {
			m_marcelinePawn = GetComponent<ATPlayerPawn>();
			m_marcelineController = GetComponent<ATPlayerController>();

			m_propOpacityID = Shader.PropertyToID("_Opacity");

			if(m_marcelineMaterial != null) {
				m_initialFadeValue = m_marcelineMaterial.GetFloat(m_propOpacityID);
			}

			m_sndInvisibleLoopEventID = Fabric.EventManager.GetIDFromEventName(m_sndInvisibleLoopEvent);
			m_sndBecomingVisibleEventID = Fabric.EventManager.GetIDFromEventName(m_sndBecomingVisibleEvent);
		}

		public override bool CanActivateAbility() {
			return m_canTrigger && !m_marcelineController.IsAttacking;
		}

		public override void Activate() {
			base.Activate();
			m_marcelinePawn.canBeSeen = false;

			m_invisibilityTimer = 0f;
			m_startedAppearing = false;

			Fabric.EventManager.Instance.PostEvent(m_sndInvisibleLoopEventID, Fabric.EventAction.PlaySound, gameObject);

			StartCoroutine(WaitAndFade(false));
		}

		public override void UpdateAbility() {
			if(m_marcelineController.IsAttacking) {
				Deactivate();
				return;
			}

			m_invisibilityTimer += UpdateManager.deltaTime;
			// With the defaults, flashing starts at 6 s, the ability ends at 10 s, and the 2 s
			// cooldown allows it again at 12 s.
			if(m_invisibilityTimer >= m_totalInvisibleTime) {
				Deactivate();
				return;
			}
			else if(!m_startedAppearing && m_invisibilityTimer >= m_startAppearingTime) {
				StartCoroutine(StartAppearing());
			}
		}

		IEnumerator StartAppearing() {
			m_startedAppearing = true;
			bool fadeIn = true;

			Fabric.EventManager.Instance.PostEvent(m_sndBecomingVisibleEventID, Fabric.EventAction.PlaySound, gameObject);

			// Alternates between the invisible and appear values every m_flashTime with no exit;
			// only StopAllCoroutines in Deactivate ends it.
			while(true) {
				float startValue;
				float targetValue;
				if(fadeIn) {
					startValue = m_invisibleOpacityValue;
					targetValue = m_appearOpacityValue;
				}
				else {
					startValue = m_appearOpacityValue;
					targetValue = m_invisibleOpacityValue;
				}

				float fadeTimer = 0f;
				while(fadeTimer <= m_flashTime) {
					fadeTimer += UpdateManager.deltaTime;
					// On the last step the ratio can exceed 1; Mathf.Lerp clamps it, so the value
					// stops at the target.
					float fadeValue = Mathf.Lerp(startValue, targetValue, fadeTimer / m_flashTime);

					m_marcelineMaterial.SetFloat(m_propOpacityID, fadeValue);
					yield return null;
				}

				fadeIn = !fadeIn;
			}
		}

		public override void Deactivate() {
			// Returns early when the ability is not active, so the cleanup, fade and cooldown run
			// only for an active ability.
			if(!m_isActive) {
				return;
			}

			base.Deactivate();
			// Stopping all coroutines can cut a Fade short, so m_isFading is cleared here,
			// otherwise WaitAndFade would wait forever.
			StopAllCoroutines();
			m_isFading = false;
			m_marcelinePawn.canBeSeen = true;

			// The fade back starts from the invisible value, whatever value the flashing had
			// reached.
			StartCoroutine(WaitAndFade(true));

			m_canTrigger = false;
			// EnableAbility runs by name after m_cooldown seconds and lifts the m_canTrigger lock.
			Invoke("EnableAbility", m_cooldown);
			Fabric.EventManager.Instance.PostEvent(m_sndInvisibleLoopEventID, Fabric.EventAction.StopSound, gameObject);
		}

		public void ResetInvisibility() {
			if(m_marcelineMaterial != null) {
				m_marcelineMaterial.SetFloat(m_propOpacityID, m_initialFadeValue);
			}
		}

		void EnableAbility() {
			m_canTrigger = true;

			if(m_marcelinePawn == SelveNexGame.ATInstance.party.leader) {
				m_marcelinePawn.CheckForPrompts();
			}
		}

		IEnumerator WaitAndFade(bool fadeIn) {
			if(m_marcelineMaterial == null) {
				yield break;
			}

			// Waits for any running fade to finish so two fades never write the opacity at once.
			while(m_isFading) {
				yield return null;
			}

			StartCoroutine(Fade(fadeIn));
		}

		IEnumerator Fade(bool fadeIn) {
			m_isFading = true;
			float startValue;
			float targetValue;
			if(fadeIn) {
				startValue = m_invisibleOpacityValue;
				targetValue = m_initialFadeValue;
			}
			else {
				startValue = m_initialFadeValue;
				targetValue = m_invisibleOpacityValue;
			}

			float fadeTimer = 0f;
			while(fadeTimer <= m_fadeTime) {
				fadeTimer += UpdateManager.deltaTime;
				float fadeValue = Mathf.Lerp(startValue, targetValue, fadeTimer / m_fadeTime);

				m_marcelineMaterial.SetFloat(m_propOpacityID, fadeValue);
				yield return null;
			}

			m_marcelineMaterial.SetFloat(m_propOpacityID, targetValue);
			m_isFading = false;
		}
	}
}
