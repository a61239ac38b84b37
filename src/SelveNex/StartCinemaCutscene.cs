/*
 * Plays the assigned cinema cutscene each time the event triggers, ignoring the collider and the
 * sender.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class StartCinemaCutscene : TriggerEvent
    {
        [SerializeField] private CinemaCutscene m_cutscene;

        public override void Trigger(Collider collider, GameObject sender)
        {
            m_cutscene.Play();
        }
    }
}
