using UnityEngine;

namespace Sellaren
{
    public class AnimatorEvent : EventTriggerBase
    {
        public float duration
        {
            get
            {
                var animator = this.GetComponent<Animator>();
                // Length of the clip currently playing on layer 0, in seconds.
                var duration = animator.GetCurrentAnimatorStateInfo(0).length;

                return duration;
            }
        }

        /// <summary>
        /// Editor-style preview: time is divided by the state length and passed as the normalized
        /// time to Play, so a time of 0.5 with a 2 s state gives 0.25.
        /// </summary>
        public void PreviewAnimation(float time)
        {
            var animator = this.GetComponent<Animator>();
            var stateInfo = animator.GetCurrentAnimatorStateInfo(0);
            float normalizedTime = time / stateInfo.length;
            animator.Play(0, 0, normalizedTime);
            animator.StopPlayback();

            var animatorClipInfos = animator.GetCurrentAnimatorClipInfo(0);
            if (animatorClipInfos.Length > 0)
            {
                var clipInfo = animatorClipInfos[0];
                // Sampling the clip poses the object directly, which works even when the animator
                // is not being updated.
                clipInfo.clip.SampleAnimation(this.gameObject, normalizedTime * clipInfo.clip.length);
            }
        }

        public override void Trigger(Collider collider, GameObject sender)
        {
            if (this.CanTrigger(collider))
            {
                Animator animator = this.GetComponent<Animator>();
                // Restarts state hash 0 on the default layer each time the trigger passes
                // CanTrigger.
                animator.Play(0);
            }
        }
    }
}
