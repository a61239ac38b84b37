/*
 * On trigger, starts an interrogation with the serialized info and uses the given transform as the
 * room's anchor.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class StartInterrogationEvent : TriggerEvent
    {
        [SerializeField] 
        private InterrogationInfo m_info;

        [SerializeField] 
        private Transform m_roomAnchor;

        public override void Trigger(Collider collider, GameObject sender)
        {
            SelveNexGame.ATInstance.StartInterrogation(m_info, m_roomAnchor);
        }
    }
}
