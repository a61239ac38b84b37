/*
 * A cog that plays one animation when activated and another when deactivated, recording its state
 * in a flag that is not serialized and so starts false.
 */
using System;
using UnityEngine;

namespace Sellaren.SelveNex
{
    // Needs to handle activation and de-activation
    public class PuzzleCog : MonoBehaviour
    {
        [SerializeField]
        private QuickAnimationEvent activateAnimation;

        [SerializeField]
        private QuickAnimationEvent deActivateAnimation;

        internal void Activate()
        {
           activateAnimation.Trigger(null, gameObject);
            activated = true;
        }

        internal void DeActivate()
        {
            deActivateAnimation.Trigger(null, gameObject);
            activated = false;
        }

        [NonSerialized]
        internal bool activated = false;
    }
}
