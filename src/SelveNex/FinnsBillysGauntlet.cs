/*
 * Runs Finn's gauntlet beam as a chain of animation events. Execute hands the action to the
 * owner's state machine. "StartBeam" starts a loop that hurts the first target at a fixed interval
 * while aiming the beam and impact effects at it, and a parallel coroutine pulses the main light.
 * Both loops run while m_attack is true, and "EndBeam" clears it. EndAction calls back and
 * switches to the default camera, then disables the ability camera a second later.
 */
using System.Collections;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class FinnsBillysGauntlet : FinnsAbility
	{
		[SerializeField]
		private GameObject m_beamVFX;
		[SerializeField]
		private GameObject m_powerBallVFX;
		[SerializeField]
		private GameObject m_impactVFX;
		[SerializeField]
		private float m_flashSpeed = 8f;
		[SerializeField]
		private float m_beamWidth = 0.3f;
		[SerializeField]
		private float m_hurtFrequency = 0.33f;
		[SerializeField]
		private Vector2 m_flashIntensity = new Vector2(0.6f, 0.9f);

		private Light m_mainLight;
		private DynamicLightColor m_dynamicLightColor;
		private DirectionalLight m_directionalLight;
		private bool m_attack;
		private GameObject m_directionalLightObj;

		protected int m_cameraLoopID = Animator.StringToHash("Loop");

		public override void Init(BattleAction action)
		{
			base.Init(action);
			m_directionalLightObj = m_battle.mainLight;
			// The battle may have no main light, so every light change below checks
			// m_directionalLightObj first.
			if (m_directionalLightObj)
			{
				m_mainLight = m_directionalLightObj.GetComponent<Light>();
				m_dynamicLightColor = m_directionalLightObj.GetComponent<DynamicLightColor>();
				m_directionalLight = m_directionalLightObj.GetComponent<DirectionalLight>();
			}
		}

		protected override IEnumerator Execute()
		{
			var bsm = m_action.owner.bsm;
			bsm.ExecuteAction(m_action, m_needsCharging);
			m_cameraAnimator.SetBool(m_cameraLoopID, false);
			
			yield return null;
		}

		private IEnumerator StartBeam()
		{
			m_powerBallVFX.SetActive(false);
			if (m_directionalLightObj)
			{
				// Turns off the light's colour and directional components while the flash runs;
				// they are re-enabled after the beam.
				m_dynamicLightColor.enabled = false;
				m_directionalLight.enabled = false;
			}
			StartCoroutine(FlashLight());

			float timer = 0;

			m_beamVFX.SetActive(true);
			m_beamVFX.transform.localScale = new Vector3(m_beamWidth, m_beamWidth, m_beamWidth);
			var beamPos = m_beamVFX.transform.position;
			var targetPos = currentTargets[0].pos;
			// The direction uses only horizontal positions, and beamPos and targetPos stay fixed
			// for the whole beam even if the target moves.
			beamPos.y = 0;
			targetPos.y = 0;
			// Aims at a point just outside the target, its width plus 0.2 toward the beam, at the
			// beam's height.
			var targetPosition = currentTargets[0].pos + (beamPos - targetPos).normalized * (currentTargets[0].info.width + 0.2f);
			targetPosition.y = m_beamVFX.transform.position.y;
			m_beamVFX.transform.rotation = Quaternion.LookRotation(targetPosition - m_beamVFX.transform.position);
			m_impactVFX.transform.position = targetPosition;
			m_impactVFX.SetActive(true);

			// Starting the timer at the interval makes the first hurt land on the first pass of
			// the loop.
			timer = m_hurtFrequency;

			while (m_attack)
			{
				timer += UpdateManager.deltaTime;

				if (timer >= m_hurtFrequency)
				{
					// When Hurt returns false, the impact effect is turned off and stays off for
					// the rest of the beam.
					var blocked = Hurt(currentTargets[0]);
					if (!blocked)
					{
						m_impactVFX.SetActive(false);
					}
					timer = 0;
				}
				targetPosition = currentTargets[0].pos + (beamPos - targetPos).normalized * (currentTargets[0].info.width + 0.2f);
				targetPosition.y = m_beamVFX.transform.position.y;
				m_beamVFX.transform.rotation = Quaternion.LookRotation(targetPosition - m_beamVFX.transform.position);
				m_impactVFX.transform.position = targetPosition;

				yield return null;
			}

			m_beamVFX.SetActive(false);
			m_impactVFX.SetActive(false);
			if (m_directionalLightObj)
			{
				m_mainLight.intensity = 1.0f;
				m_dynamicLightColor.enabled = true;
				m_directionalLight.enabled = true;
			}
		}

		private IEnumerator FlashLight()
		{
			// m_attack is set here, inside the coroutine that StartBeam starts, and both loops
			// read it.
			m_attack = true;

			float timer = 0;
			while (m_attack)
			{
				timer += UpdateManager.deltaTime * m_flashSpeed;

				if (m_directionalLightObj)
				{
					// Intensity swings between the x and y of m_flashIntensity. With the defaults,
					// |cos| = 1 gives 0.9 and |cos| = 0 gives 0.6.
					m_mainLight.intensity = m_flashIntensity.x + Mathf.Abs(Mathf.Cos(timer)) * (m_flashIntensity.y - m_flashIntensity.x);
				}
				
				yield return null;
			}
		}

		protected override IEnumerator EndAction()
		{
			m_action.owner.info.EnableAttackGemVFX(true);
			m_action.owner.bsm.EndAction();
			if (ActionCallback != null)
			{
				ActionCallback();
				SelveNexGame.ATInstance.battleController.battleCamera.SwitchToDefaultCamera();
			}
			// The camera is disabled and its animator reset only one second after the switch back
			// to the default camera.
			yield return new WaitForSeconds(1.0f);
			m_camera.gameObject.SetActive(false);
			m_cameraAnimator.Rebind();
			m_cameraAnimator.enabled = false;
		}

		public override void HandleAnimationEvent(string key)
		{
			switch (key)
			{
			case "EnableControl":
				m_battle.playerBattleDirector.currentState = PlayerBattleDirector.States.SelectTarget;
				break;
			case "DisableAttackGemFVX":
				m_action.owner.info.EnableAttackGemVFX(false);
				break;
			case "DisableCamera":
				m_camera.gameObject.SetActive(false);
				break;
			case "HideGauntlet":
				m_weapon.gameObject.SetActive(false);
				break;
			case "StartVFX":
				m_powerBallVFX.SetActive(true);
				break;
			case "StartBeam":
				StartCoroutine(StartBeam());
				break;
			case "EndBeam":
				m_attack = false;
				break;
			default:
				base.HandleAnimationEvent(key);
				break;
			}
		}
	}
}
