/*
 * Activates its own GameObject when triggered; the type is marked obsolete in favour of
 * ActivateEventHandler.
 */
using System;
using UnityEngine;

namespace Sellaren
{
    [Obsolete("Use ActivateEventHandler instead.")]
    public class EnableObjectEvent : TriggerEvent
    {
        public override void Trigger(Collider collider, GameObject sender)
        {
            gameObject.SetActive(true);
        }
    }
}
