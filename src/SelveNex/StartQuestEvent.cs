/*
 * Activates its quest on trigger, but only when both the quest itself and the quest log allow
 * activation.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class StartQuestEvent : TriggerEvent
    {
        [SerializeField]
        private Quest m_quest = null;
        [SerializeField]
        private bool m_forceStartSidequest = false;

        public override void Trigger(Collider collider, GameObject sender)
        {
            QuestLog questLog = SelveNexGame.ATInstance.playerProgress.questLog;
            if (m_quest.CanActivate() && questLog.CanActivateQuest(m_quest))
            {
                // A sidequest goes through ActivateSidequest only if the log hasn't activated it
                // yet, and becomes the active quest only when m_forceStartSidequest is set. A main
                // quest is activated directly.
                if (m_quest.isSideQuest)
                {
                    if (!questLog.HasActivatedQuest(m_quest))
                    {
                        m_quest.ActivateSidequest();
                    }

                    if (m_forceStartSidequest)
                    {
                        m_quest.Activate();
                    }
                }
                else
                {
                    m_quest.Activate();
                }
            }
        }
    }
}
