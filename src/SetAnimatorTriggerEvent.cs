/*
 * Sets the named trigger parameter on the object's Animator whenever triggered.
 */
using UnityEngine;

namespace Sellaren
{
    [RequireComponent(typeof(Animator))]
    public class SetAnimatorTriggerEvent : TriggerEvent
    {
        public string triggerName;

        private Animator m_animator;

        /// <summary>
        /// RequireComponent keeps an Animator on the object, so it is cached once in Awake.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            m_animator = GetComponent<Animator>();
        }

        public override void Trigger(Collider collider, GameObject sender)
        {
            m_animator.SetTrigger(triggerName);
        }
    }
}
