/*
 * Adds one unit of progress to the assigned triggered achievement each time it fires; with none
 * assigned it does nothing.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class TriggerAchievement : TriggerEvent
    {
        [SerializeField] private AchievementTriggered m_Achivement;

        public override void Trigger(Collider collider, GameObject sender)
        {
            if (m_Achivement)
            {
                m_Achivement.AddProgress(1.0f);
            }
        }
    }
}
