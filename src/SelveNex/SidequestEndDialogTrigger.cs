/*
 * Ends the linked sidequest's dialog whenever this trigger fires, whatever collider or sender
 * caused it.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class SidequestEndDialogTrigger : TriggerEvent
    {
        // Self references:
        [SerializeField] protected SidequestEvent m_sidequestEvent = null; // The associated quest event.	

        public override void Trigger(Collider collider, GameObject sender)
        {
            m_sidequestEvent.EndSidequestDialog();
        }
    }
}
