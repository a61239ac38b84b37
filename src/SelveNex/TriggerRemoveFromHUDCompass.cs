/*
 * Looks up a quest objective by name and removes it from the map, recording the name as a
 * completed multiple marker in player progress and then saving.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    [System.Serializable]
    public class TriggerRemoveFromHUDCompass : TriggerEvent
    {
        [SerializeField]
        private string m_objectiveNameToHide;

        private QuestObjectiveManager m_manager;

        protected override void Awake()
        {
            base.Awake();
            // Caches a QuestObjectiveManager found in the scene at Awake; if none exists then,
            // Trigger does nothing, even if one appears later.
            m_manager = Object.FindObjectOfType<QuestObjectiveManager>();
        }

        public override void Trigger(Collider collider, GameObject sender)
        {
            if (m_manager && !string.IsNullOrEmpty(m_objectiveNameToHide))
            {
                QuestObjective objective = m_manager.FindMultipleObjectiveByName(m_objectiveNameToHide);
                if (objective != null)
                {
                    // The completion is recorded before the marker is removed, and the save runs
                    // last, so the saved data includes it.
                    SelveNexGame.ATInstance.playerProgress.AddMultipleMarkerCompletition(m_objectiveNameToHide);
                    objective.RemoveFromMap();
                    SelveNexGame.ATInstance.playerProgress.Save();
                }
            }
        }
    }
}
