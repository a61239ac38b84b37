/*
 * Runs a point-of-interest camera shot in which the camera pans to a placed position looking at a
 * target, then either stays frozen there or is released back to the player after a delay. Trigger
 * decides whether to run now, wait or drop the request, using the boat state, streaming, first
 * world load and the game's priority checks. DoTrigger marks the shot as started with the game
 * and, as configured, pauses control and shows the letter box and cutscene UI; ReleaseCamera
 * undoes these before firing the release event. Shots can chain into another instance of this
 * class, which skips the cutscene stop and start and the pan back between them.
 */
using System.Collections;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class PointOfInterestCameraEvent : TriggerEvent
	{
		// Location
		[Space(10, order = 0)]

		[SerializeField, Tooltip("Position the camera will move to.")]
		private Transform m_cameraPosition;

		[SerializeField, Tooltip("Position the camera will look at.")]
		private Transform m_targetPosition;

		[Space(10, order = 2)]

		// Pan
		[SerializeField, Tooltip("Seconds the camera takes to pan to the target.")]
		private float m_panningAnimTime = 2.0f;

		[SerializeField, Tooltip("Scale function of the panning animation.")]
		private TinyTweenUtils.ScaleFunc m_panningAnimScaleFunc = TinyTweenUtils.ScaleFunc.QuadraticEaseInOut;

		[SerializeField, Tooltip("Enable the letter box during the panning animation.")]
		private bool m_enableLetterBox;

		[SerializeField, Tooltip("Enable the letter box after the release.")]
		private bool m_disableLetterBoxOnRelease;

		[Space(10, order = 4)]

		// On Target
		[SerializeField, Tooltip("If false, the camera will never be released.")]
		private bool m_releaseCamera = true;

		[SerializeField, Tooltip("If Release Camera is true, the camera will be released after Release Delay seconds.")]
		private float m_releaseDelay = 2.0f;

		[Space(10, order = 5)]

		[SerializeField, Tooltip("Triggered just after the camera panning animation has completed.")]
		private TriggerEvent m_onCameraOnTargetTriggerEvent;

		[Space(10, order = 6)]

		// On Release
		[SerializeField, Tooltip("The camera pans back to the player with an animation.")]
		private bool m_releaseAnimEnabled = true;

		[SerializeField, Tooltip("Seconds the camera takes to pan back to the player.")]
		private float m_releaseAnimTime = 2.0f;

		[SerializeField, Tooltip("Scale function of the release animation.")]
		private TinyTweenUtils.ScaleFunc m_releaseAnimationScaleFunc = TinyTweenUtils.ScaleFunc.QuadraticEaseInOut;

		[SerializeField, Tooltip("Triggered just after the release animation has completed.")]
		private TriggerEvent m_onCameraReleaseTriggerEvent;

		[Space(10, order = 8)]

		// Extra Options
		[SerializeField, Tooltip("Disable player control until the camera is released.")]
		private bool m_disablePlayerControl = true;

		/// <summary>
		/// Priority passed to the game's start, can-fire and discard checks for this shot.
		/// </summary>
		[SerializeField]
		private int m_initialCameraGameStartPriority;

		// Functions
		public override void Trigger(Collider collider, GameObject sender)
		{
			SelveNexGame selveNexGameInstance = SelveNexGame.ATInstance;

			// On the boat, the loading and priority checks are skipped entirely.
			if (selveNexGameInstance.IsOnBoat)
			{
				DoTrigger(collider, sender);
				return;
			}

			if (Singleton<StreamDirector>.Instance.isBusy || !selveNexGameInstance.worldLoadedFirstTime)
			{
				Debug.LogError("PointOfInterestCameraEvent Trigger delayed waiting for worldLoadedFirstTime", this);
				StartCoroutine(DelayedTrigger(collider, sender));
			}
			else if (selveNexGameInstance.CanFirePointOfInterestCamera(m_initialCameraGameStartPriority))
			{
				DoTrigger(collider, sender);
			}
			else if (!selveNexGameInstance.ShouldDiscardPointOfInterestCamera(m_initialCameraGameStartPriority))
			{
				// wait till it ends then trigger (don't ignore it)
				StartCoroutine(DelayedTrigger(collider, sender));
			}
			else
			{
				Debug.LogError($"PointOfInterestCameraEvent discarded at Trigger with having same prio: {m_initialCameraGameStartPriority} Name: {name}", this);
			}

		}

		/// <summary>
		/// Polls every frame until streaming is idle and the world has loaded once, then checks for
		/// discard a single time; if the shot is kept, it polls until the priority allows it and
		/// then runs the shot.
		/// </summary>
		private IEnumerator DelayedTrigger(Collider collider, GameObject sender)
		{
			while (Singleton<StreamDirector>.Instance.isBusy || !SelveNexGame.ATInstance.worldLoadedFirstTime)
			{
				yield return null;
			}

			if (!SelveNexGame.ATInstance.ShouldDiscardPointOfInterestCamera(m_initialCameraGameStartPriority))
			{
				while (!SelveNexGame.ATInstance.CanFirePointOfInterestCamera(m_initialCameraGameStartPriority))
				{
					yield return null;
				}
				DoTrigger(collider, sender);
			}
			else
			{
				Debug.LogError($"PointOfInterestCameraEvent discarded with having same prio: {m_initialCameraGameStartPriority} Name: {name}", this);
			}
		}

		private void DoTrigger(Collider collider, GameObject sender)
		{
			// Both transforms are required; if either is missing the shot is not started and
			// control is not paused.
			if (m_cameraPosition == null)
			{
				Debug.LogError("PointOfInterestCameraEvent Error: you must assign a camera position.");
				return;
			}

			if (m_targetPosition == null)
			{
				Debug.LogError("PointOfInterestCameraEvent Error: you must assign a target position.");
				return;
			}

			// Every path later calls EndPointOfInterestCamera, either on arrival when the camera
			// is not released or inside the release action.
			SelveNexGame.ATInstance.StartPointOfInterestCamera(m_initialCameraGameStartPriority);

			// When releasing into another instance of this class, the pan back to the player is
			// turned off because the next shot moves the camera itself; the field stays false for
			// later triggers of this object.
			if (m_releaseAnimEnabled && m_releaseCamera && m_onCameraReleaseTriggerEvent != null && m_onCameraReleaseTriggerEvent is PointOfInterestCameraEvent)
			{
				m_releaseAnimEnabled = false;
			}

			Vector3 directionVector = (m_targetPosition.position - m_cameraPosition.position).normalized;
			Quaternion finalCameraRotation = Quaternion.LookRotation(directionVector, Vector3.up);

			// disable inputs
			if (m_disablePlayerControl && m_releaseCamera)
			{
				SelveNexGame.ATInstance.PauseControl();
			}

			if (m_enableLetterBox)
			{
				SelveNexGame.ATInstance.uiEventBus.FireEvent(new ATUIEvent.LetterBoxVisibileEvent());
			}

			// call cutscene if not coming from another PointOfInterestCameraEvent instance.
			if (sender == null || sender.GetComponent<PointOfInterestCameraEvent>() == null)
			{
				InGameUI ingameUI = Singleton<InGameUI>.Instance;
				ingameUI.OnCutsceneStarted(true);
			}

			// Start pan animation
			ATCameraController.ATInstance.StartAnimation(m_cameraPosition.position, finalCameraRotation, m_panningAnimTime, TinyTweenUtils.GetScaleFunc(m_panningAnimScaleFunc), delegate
			{
				// Without release, the camera stays frozen on the target, the shot is ended with
				// the game at once and the on-target event fires; control was never paused on this
				// path.
				if (!m_releaseCamera)
				{
					ATCameraController.ATInstance.Freeze(m_cameraPosition.position, finalCameraRotation);
					SelveNexGame.ATInstance.EndPointOfInterestCamera();

					if (m_onCameraOnTargetTriggerEvent != null)
					{
						m_onCameraOnTargetTriggerEvent.Trigger(collider, gameObject);
					}
					return;
				}

				// Instant release
				if (m_releaseDelay <= 0.0f)
				{
					if (m_onCameraOnTargetTriggerEvent != null)
					{
						m_onCameraOnTargetTriggerEvent.Trigger(collider, gameObject);
					}

					ReleaseCamera(collider, sender);
					return;
				}

				ATCameraController.ATInstance.Freeze(m_cameraPosition.position, finalCameraRotation);

				if (m_onCameraOnTargetTriggerEvent != null)
				{
					m_onCameraOnTargetTriggerEvent.Trigger(collider, gameObject);
				}

				// Otherwise the camera is frozen on the target and released m_releaseDelay seconds
				// later, 2 seconds by default.
				StartCoroutine(ExecuteAfterCameraDelay(delegate
				{
					ReleaseCamera(collider, sender);
				}));
			});
		}

		private IEnumerator ExecuteAfterCameraDelay(System.Action action)
		{
			yield return new WaitForSeconds(m_releaseDelay);
			action();
		}

		private void ReleaseCamera(Collider collider, GameObject sender)
		{
			if (m_disableLetterBoxOnRelease)
			{
				SelveNexGame.ATInstance.uiEventBus.FireEvent(new ATUIEvent.LetterBoxInvisibileEvent());
			}

			// Release steps shared by every release path: resume control, stop the cutscene UI
			// unless chaining into another shot, end the shot with the game, then fire the release
			// event.
			System.Action action = delegate
			{
				if (m_disablePlayerControl && m_releaseCamera)
				{
					SelveNexGame.ATInstance.ResumeControl();
				}

				if (!(m_onCameraReleaseTriggerEvent is PointOfInterestCameraEvent))
				{
					InGameUI ingameUI = Singleton<InGameUI>.Instance;
					ingameUI.OnCutsceneStopped();
				}

				// I need to call this before calling the release callback, otherwise I may start another POI camera => breaks the ATGame state
				SelveNexGame.ATInstance.EndPointOfInterestCamera();

				if (m_onCameraReleaseTriggerEvent != null)
				{
					m_onCameraReleaseTriggerEvent.Trigger(collider, gameObject);
				}
			};

			// With a zero or negative pan time the release steps run first and the pan back then
			// starts with no callback; otherwise the steps run when the pan back finishes. Without
			// a pan back the camera is unfrozen after the steps.
			if (m_releaseAnimEnabled)
			{
				// Instant release
				if (m_releaseAnimTime <= 0.0f)
				{
					action();
					ATCameraController.ATInstance.StartAnimationToPlayer(SelveNexGame.ATInstance.party.leader, m_releaseAnimTime, TinyTweenUtils.GetScaleFunc(m_releaseAnimationScaleFunc), null);
				}
				else
				{
					ATCameraController.ATInstance.StartAnimationToPlayer(SelveNexGame.ATInstance.party.leader, m_releaseAnimTime, TinyTweenUtils.GetScaleFunc(m_releaseAnimationScaleFunc), action);
				}
			}
			else
			{
				action();
				ATCameraController.ATInstance.Unfreeze();
			}
		}
	}
}
