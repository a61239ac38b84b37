/*
 * Deactivates its own GameObject when triggered, whatever collider or sender caused it.
 */
using UnityEngine;

namespace Sellaren
{
    public class DisableObjectEvent : TriggerEvent
    {
        public override void Trigger(Collider collider, GameObject sender)
        {
            gameObject.SetActive(false);
        }
    }
}
