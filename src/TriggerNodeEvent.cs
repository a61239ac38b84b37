/*
 * A handler whose Trigger does nothing, whatever collider or sender it receives.
 */
using UnityEngine;

namespace Sellaren
{
    public class TriggerNodeEvent : TriggerEvent
    {
        public override void Trigger(Collider collider, GameObject sender)
        {
        }
    }
}
