/*
 * Runs a list of trigger events once a given quest is active or completed. Start waits for player
 * progress to load, then for StreamDirector to finish its queue, before Initialize registers for
 * the quest's status changes. If m_checkAtAwake is set, Initialize also checks right away or after
 * m_delayedStartTime seconds. m_hasTriggered makes the events fire at most once per instance,
 * whichever path reaches them first.
 */
namespace Sellaren.SelveNex
{
	using UnityEngine;
	using System.Collections.Generic;
	using System.Collections;

	public class QuestStartedTrigger : MonoBehaviour
	{
		[SerializeField]
		private float m_delayedStartTime = 0.5f;

		[SerializeField]
		private Quest m_quest;

		[HideInInspector]
		[SerializeField]
		private List<TriggerEvent> m_startedEvents;
		
		[SerializeField]
		private bool m_checkAtAwake;

		[SerializeField]
		private bool m_delayedStartTrigger;

		private bool m_hasTriggered;

		private void Start()
		{
			var game = SelveNexGame.ATInstance;	
			if (!game.playerProgress.isLoaded)
			{
				game.playerProgress.OnLoadComplete += OnPlayerProgressLoaded;
			}
			else
			{
				InitAfterLoad();
			}
		}

		void OnPlayerProgressLoaded()
		{
			SelveNexGame.ATInstance.playerProgress.OnLoadComplete -= OnPlayerProgressLoaded;
			
			InitAfterLoad();
		}

		void InitAfterLoad()
		{
			var streamDirector = StreamDirector.Instance;
			if (streamDirector.IsLoading())
			{
				streamDirector.OnQueueFinished += QueueFinishedLoadingHandler;
			}
			else
			{
				Initialize();
			}
		}

		void QueueFinishedLoadingHandler()
		{
			StreamDirector.Instance.OnQueueFinished -= QueueFinishedLoadingHandler;

			Initialize();
		}

		void Initialize()
		{
			var questLog = SelveNexGame.ATInstance.playerProgress.questLog;
			questLog.RegisterQuestStatusChangedNotification(m_quest, this.HandleQuestStatusChanged);
			
			if (m_checkAtAwake)
			{
				if (m_delayedStartTrigger)
				{
					StartCoroutine(DelayedTrigger());
				}
				else
				{
					TriggerEventsIfQuestWasStarted();
				}
			}
		}

		IEnumerator DelayedTrigger()
		{
			yield return new WaitForSeconds(m_delayedStartTime);
			TriggerEventsIfQuestWasStarted();
		}

		void TriggerEventsIfQuestWasStarted()
		{
			var questLog = SelveNexGame.ATInstance.playerProgress.questLog;
			// Completed quests count as started, so a quest finished before this check still fires
			// the events.
			if (questLog.HasActivatedQuest(m_quest) || questLog.HasCompletedQuest(m_quest))
			{
				// Deregisters before firing so that later status changes do not come back here.
				// m_hasTriggered covers the case where both a delayed check and a notification
				// arrive.
				questLog.DeregisterQuestStatusChangedNotification(m_quest, this.HandleQuestStatusChanged);

				if (!m_hasTriggered)
				{
					m_hasTriggered = true;
					EventManager.Instance.CallTriggers(0, m_startedEvents, null, gameObject, false);
				}
			}
		}

		private void OnDestroy()
		{
			if (!Game.applicationIsQuitting &&
				Game.HasInstance &&
				SelveNexGame.ATInstance.playerProgress != null)
			{
				
				QuestLog questLog = SelveNexGame.ATInstance.playerProgress.questLog;
				if (questLog != null)
				{
					questLog.DeregisterQuestStatusChangedNotification(m_quest, this.HandleQuestStatusChanged);
				}

				// Both load subscriptions are removed unconditionally, since removing a delegate
				// that was never added leaves the event unchanged.
				SelveNexGame.ATInstance.playerProgress.OnLoadComplete -= OnPlayerProgressLoaded;

				if (StreamDirector.HasInstance)
				{
					StreamDirector.Instance.OnQueueFinished -= QueueFinishedLoadingHandler;
				}
			}
		}
		
		void HandleQuestStatusChanged(Quest quest)
		{
			if (m_quest == quest)
			{
				TriggerEventsIfQuestWasStarted();
			}
		}
	}
}
