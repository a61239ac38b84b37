/*
 * Registers the base transition callbacks, then starts an interrogation-type transition with an
 * empty string as its second argument.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class StartInterrogationTransitionEvent : StartTransitionEvent
    {
        public override void Trigger(Collider collider, GameObject sender)
        {
            base.Trigger(collider, sender);

            Singleton<TransitionController>.Instance.StartTransition(TransitionController.TransitionType.Interrogation, string.Empty);

        }
    }
}
