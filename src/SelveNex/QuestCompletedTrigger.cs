/*
 * Runs a list of trigger events when a given quest is completed. Awake registers for status
 * changes of that quest. If m_checkAtAwake is set, it also checks once after player progress has
 * loaded, so a quest that is already completed fires at once. The events fire from whichever path
 * sees completion, and the live notification deregisters itself after firing.
 */
namespace Sellaren.SelveNex
{
	using UnityEngine;
	using System.Collections.Generic;

	public class QuestCompletedTrigger : MonoBehaviour
	{
		[SerializeField]
		private Quest m_quest;

		[HideInInspector]
		[SerializeField]
		private List<TriggerEvent> m_completedEvents;

		[SerializeField]
		private bool m_checkAtAwake;

		private void Awake()
		{
			QuestLog questLog = SelveNexGame.ATInstance.playerProgress.questLog;

			questLog.RegisterQuestStatusChangedNotification(m_quest, this.HandleQuestStatusChanged);

			// If progress is not loaded yet, the check waits for OnLoadComplete, and that handler
			// unsubscribes itself.
			if (!SelveNexGame.ATInstance.playerProgress.isLoaded)
			{
				SelveNexGame.ATInstance.playerProgress.OnLoadComplete += OnPlayerProgressLoaded;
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
			if (m_checkAtAwake)
			{
				if (SelveNexGame.ATInstance.playerProgress.questLog.HasCompletedQuest(m_quest))
				{
					EventManager.Instance.CallTriggers(0, m_completedEvents, null, gameObject, false);
				}
			}
		}
		
		private void OnDestroy()
		{
			// Cleanup runs only while the application is not quitting and the game instance and
			// its progress still exist.
			if (!Game.applicationIsQuitting && 
				Game.HasInstance &&
				SelveNexGame.ATInstance.playerProgress != null)
			{
				SelveNexGame.ATInstance.playerProgress.OnLoadComplete -= OnPlayerProgressLoaded;
				QuestLog questLog = SelveNexGame.ATInstance.playerProgress.questLog;
				if (questLog != null)
				{
					questLog.DeregisterQuestStatusChangedNotification(m_quest, this.HandleQuestStatusChanged);
				}
			}
		}
		
		void HandleQuestStatusChanged(Quest quest)
		{
			if (m_quest == quest)
			{
				QuestLog questLog = SelveNexGame.ATInstance.playerProgress.questLog;
				if (questLog.HasCompletedQuest(m_quest))
				{
					questLog.DeregisterQuestStatusChangedNotification(m_quest, this.HandleQuestStatusChanged);

					EventManager.Instance.CallTriggers(0, m_completedEvents, null, gameObject, false);
				}
			}
		}
	}
}
