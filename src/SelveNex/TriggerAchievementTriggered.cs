/*
 * Adds one unit of progress to the assigned triggered achievement each time it fires, and logs an
 * error with this object as context when none is assigned.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    [System.Serializable]
    public class TriggerAchievementTriggered : TriggerEvent
    {
        [SerializeField]
        private AchievementTriggered m_AchiveToTrigger;

        public override void Trigger(Collider collider, GameObject sender)
        {
            if (m_AchiveToTrigger)
            {
                m_AchiveToTrigger.AddProgress(1);
            }
            else
            {
                Debug.LogError("TriggerAchievementTriggered does not have a valid attached triggered achievement.", this);
            }
        }
    }
}
