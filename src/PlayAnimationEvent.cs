/*
 * Plays the Animation component's default clip forward or, with m_reverse, backward.
 */
using UnityEngine;

namespace Sellaren
{
    public class PlayAnimationEvent : TriggerEvent
    {
        [SerializeField]
        private Animation m_animation;
        [SerializeField]
        private bool m_reverse;

        public override void Trigger(Collider collider, GameObject sender)
        {
            m_animation.clip.legacy = true;
            var animationClip = m_animation[m_animation.clip.name];
            // Playing backward from time 0 would end at once, so the state first jumps to the
            // clip's end and then runs at speed -1.
            if (m_reverse && animationClip.time == 0f)
            {
                animationClip.time = animationClip.length;
            }
            animationClip.speed = (m_reverse ? -1 : 1);
            m_animation.Play();
        }
    }
}
