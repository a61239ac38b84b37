/*
 * Plays a chosen QuickAnimationEvent backward through its controller on a passing trigger, with
 * either its own easing or an override.
 */
using UnityEngine;

namespace Sellaren
{
    public class ReverseQuickAnimationEvent : EventTriggerBase
    {
        [SerializeField]
        private QuickAnimationEvent m_quickAnimation;
        [SerializeField]
        private bool m_overrideTween;
        [SerializeField]
        private QuickAnimationEvent.TinyTweenScaleEnum m_overrideTweenFunction;

        public override void Trigger(Collider collider, GameObject sender)
        {
            if (this.CanTrigger(collider))
            {
                // With m_overrideTween off, the target's tweenFunction field is read at trigger
                // time.
                if (this.m_overrideTween)
                {
                    this.m_quickAnimation.RequestPlay(collider, this.m_overrideTweenFunction, true);
                }
                else
                {
                    this.m_quickAnimation.RequestPlay(collider, this.m_quickAnimation.tweenFunction, true);
                }
            }
        }
    }
}
