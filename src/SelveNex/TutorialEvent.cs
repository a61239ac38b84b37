/*
 * Shows a tutorial prompt once per tutorial type and resolves it when the player performs the
 * matching action or a timeout passes. Trigger shows the tutorial unless progress marks it
 * finished. DoUpdate then counts the time shown, runs an optional timeout, and for Move, Jump and
 * JakeScooter watches the leader's controller, calling game.tutorial.Trigger on success. Completed
 * records the tutorial as finished and then either starts the follow-up events or disables this
 * component.
 */
namespace Sellaren.SelveNex
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;

	public class TutorialEvent : TimedEventTriggerBase
	{
		[SerializeField]
		internal Tutorial.Type tutorialType;

		[SerializeField]
		internal Dialog tutorialDialog;

		[Tooltip("Show tutorial prompt for at least this given amount of seconds.")]
		[SerializeField]
		private float m_minDuration = 2f;

		// The tutorial box will disappear after this amount of time independent of if the tutorial is completed or not.
		[Tooltip("Hide tutorial prompt if action hasn't been executed after given amount of seconds.")]
		[SerializeField]
		private float m_maxDuration;

		// These events will trigger once the tutorial has been played succesfully
		[Tooltip("These event are triggered once the tutorial has been completed")]
		[HideInInspector]
		[SerializeField]
		private List<TimedEvent.TimedTrigger> m_completedEvents = new List<TimedEvent.TimedTrigger>();

		private bool m_tutorialCompleted;
		private bool m_triggered;
		private float m_showTimeout;
		/// <summary>
		/// -1 means no timeout is running.
		/// </summary>
		private float m_timeout = -1f;

		public override void Trigger(Collider collider, GameObject sender)
		{
			var game = SelveNexGame.ATInstance;
			if (!game.playerProgress.HasFinishedTutorial(tutorialType))
			{
				game.tutorial.ShowTutorial(this, m_maxDuration);
				
				if (m_maxDuration > 0)
				{
					// The timeout runs 3 seconds longer than the max duration, so an m_maxDuration
					// of 5 gives 8 seconds before the tutorial is triggered without the action.
					m_timeout = 3 + m_maxDuration;
				}
				
				m_triggered = true;
			}
		}

		public override void DoUpdate()
		{
			base.DoUpdate();
			if (m_triggered && !m_tutorialCompleted)
			{
				var game = SelveNexGame.ATInstance;
				
				// m_showTimeout counts the time since the prompt was shown and is compared against
				// m_minDuration.
				m_showTimeout += UpdateManager.deltaTime;
				if (m_timeout > 0)
				{
					m_timeout -= UpdateManager.deltaTime;
					if (m_timeout <= 0)
					{
						m_timeout = -1;
						
						game.tutorial.Trigger(tutorialType);
					}
				}
				
				switch (tutorialType)
				{
					case Tutorial.Type.Move:
						if (game.party.leader.GetController().isWalking)
						{
							game.tutorial.Trigger(tutorialType);
						}
						break;
					case Tutorial.Type.Jump:
					case Tutorial.Type.Jump2:
						if (game.party.leader.GetController().wantsToJump)
						{
							game.tutorial.Trigger(tutorialType);
						}
						break;
					case Tutorial.Type.Damage:
						break;
					case Tutorial.Type.Pickup:
					case Tutorial.Type.Pickup2:
					case Tutorial.Type.Pickup3:
						break;
					case Tutorial.Type.Putdown:
						break;
					case Tutorial.Type.Interact:
						break;
					case Tutorial.Type.PushPull:
						break;
					case Tutorial.Type.JakeScooter:
						// The scooter tutorial also needs the prompt shown longer than
						// m_minDuration, so with a 2 second minimum, walking at 1.5 seconds does
						// not count.
						if (game.party.leader.GetController().isWalking && m_showTimeout > m_minDuration)
						{
							game.tutorial.Trigger(tutorialType);
						}
						break;
					case Tutorial.Type.JakeLift:
						break;
					case Tutorial.Type.BMONavigationApp:
						break;
					case Tutorial.Type.NMELevels:
						break;
					case Tutorial.Type.BMOTorch:
						break;
				}
			}
		}

		internal void Completed()
		{
			SelveNexGame.ATInstance.playerProgress.FinishTutorial(tutorialType);

			m_tutorialCompleted = true;
			m_triggered = false;
			
			if (m_completedEvents.Count > 0)
			{
				StartEvents(m_completedEvents);
			}
			else
			{
				enabled = false;
				
				// A running timeout is cancelled here and the tutorial is triggered at once.
				if (m_timeout > 0)
				{
					m_timeout = -1;
					SelveNexGame.ATInstance.tutorial.Trigger(tutorialType);
				}
			}
		}

		internal void CompleteDelayed(Dialog dialogToClose)
		{
			StartCoroutine(CompleteDelayedCoroutine(dialogToClose));
		}

		IEnumerator CompleteDelayedCoroutine(Dialog dialog)
		{
			// Waits out the rest of the minimum show time, so a prompt shown for 0.5 s with a 2 s
			// minimum waits 1.5 s. m_tutorialCompleted is set first so DoUpdate stops checking in
			// the meantime.
			var waitFor = m_minDuration - m_showTimeout;
			m_tutorialCompleted = true;
			
			if (waitFor > 0)
			{
				yield return new WaitForSeconds(waitFor);
			}

			if (dialog != null && dialog.showing)
			{
				dialog.Close();
			}

			Completed();
		}

		public float GetRemainingShowTime()
		{
			// Never negative: returns 0 once the minimum time has passed or when no minimum is
			// set.
			if (m_minDuration > 0 && (m_minDuration - m_showTimeout) > 0)
			{
				return m_minDuration - m_showTimeout;
			}
			else
			{
				return 0;
			}
		}

		public bool IsCompleted()
		{
			return m_tutorialCompleted;
		}
	}
}
