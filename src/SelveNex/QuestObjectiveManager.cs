using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex 
{
	public class QuestObjectiveManager : MonoBehaviour 
	{
        // Kind of serialization currently
        // We necessarily can't serialize a dictionary and we also don't want to serialize a list, can't be efficient
        // The only solution is to hardcode a list of quests of this kind and check against them
        [SerializeField]
        private List<QuestObjective> m_multipleObjectivesQuest;

        private Dictionary<Quest, List<QuestObjective>> m_objectives = new Dictionary<Quest, List<QuestObjective>>();

        private void Awake()
        {
            // Includes inactive children, since objectives hide themselves by disabling their own
            // object.
            QuestObjective[] objectives = GetComponentsInChildren<QuestObjective>(true);
	        for( int i = 0; i < objectives.Length; ++i )
	        {
                Quest quest = objectives[i].questCondition.quest;
		        // Objectives that share a quest are grouped so one status change refreshes all
		        // their markers.
		        if( !m_objectives.ContainsKey(quest) )
		        {
			        m_objectives.Add( quest, new List<QuestObjective>() );
		        }

		        m_objectives[quest].Add( objectives[i] );
	        }
        }

        private void Start()
		{
			if( SelveNexGame.ATInstance.playerProgress.isLoaded )
			{
				HandlePregressLoaded();
			}
			else
			{
				// Events are only subscribed after the player progress has loaded, so no marker
				// refresh runs on stale state.
				SelveNexGame.ATInstance.playerProgress.OnLoadComplete += HandlePregressLoaded;
			}
		}

		private void HandlePregressLoaded() 
		{
			SelveNexGame game = SelveNexGame.ATInstance;
			game.playerProgress.OnLoadComplete -= HandlePregressLoaded;
			game.playerProgress.questLog.OnQuestStatusChanged += HandleQuestStatusChanged;
            game.playerProgress.questLog.OnSideQuestActivated += HandleQuestStatusChanged;
            game.playerProgress.questLog.OnSideQuestDeactivated += HandleQuestStatusDeactivated;
        }

		private void HandleQuestStatusChanged(Quest quest) 
		{
			if (m_objectives.ContainsKey (quest))
			{
				List<QuestObjective> objectives = m_objectives [quest];
				int count = objectives.Count;
				for (int i = 0; i < count; ++i)
				{   // Similarly to how we do it on npcs, there is no other way to handle this objectives and only remove them from map when pickup so
                    // they stay on compass
					if (m_multipleObjectivesQuest.Contains(objectives[i]) && SelveNexGame.ATInstance.playerProgress.CheckForMultipleMarkerCompletition(objectives[i].name))
					{
						objectives[i].RemoveFromMap();
					}
					else
					{
						objectives[i].CheckCondition();
					}
				}
			}
			else
			{
				// A quest with no objectives under this manager is only logged; status changes for
				// it are otherwise ignored.
				Debug.LogWarning("No objective found for compass for quest " + quest.name);
			}
		}

        // This is only to remove them when sidequest deactivates, should never happen due to design
        private void HandleQuestStatusDeactivated(Quest quest)
        {
            if (m_objectives.ContainsKey(quest))
            {
                List<QuestObjective> objectives = m_objectives[quest];
                int count = objectives.Count;
                for (int i = 0; i < count; ++i)
                {
                    objectives[i].RemoveFromCompass();
                }
            }
            else
            {
                Debug.LogWarning("No objective found for compass for quest " + quest.name);
            }
        }

        public QuestObjective FindMultipleObjectiveByName(string name)
        {
            for (int i = 0; i < m_multipleObjectivesQuest.Count; ++i)
            {
                if (m_multipleObjectivesQuest[i].name == name)
                {
                    return m_multipleObjectivesQuest[i];
                }
            }
            return null;
        }

        private void OnDestroy()
        {
            // Skips unsubscribing while the game instance is being torn down, when it may already
            // be gone.
            if (Singleton<Game>.HasInstance)
			{
                SelveNexGame game = SelveNexGame.ATInstance;
                if (game.playerProgress != null && game.playerProgress.questLog != null)
                {
                    game.playerProgress.OnLoadComplete -= HandlePregressLoaded;
                    game.playerProgress.questLog.OnQuestStatusChanged -= HandleQuestStatusChanged;
                    game.playerProgress.questLog.OnSideQuestActivated -= HandleQuestStatusChanged;
                    game.playerProgress.questLog.OnSideQuestDeactivated -= HandleQuestStatusDeactivated;
                }
			}
        }
	}
}
