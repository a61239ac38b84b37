/*
 * When triggered, sets a named animator bool to a fixed value on the assigned animator, or else on
 * the actor's own; with neither, it does nothing.
 */
namespace Sellaren.SelveNex
{
    using UnityEngine;
    using UnityEngine.Serialization;

    public class SetBoolAnimatorTriggerEvent : TriggerEvent
    {
        /// <summary>
        /// FormerlySerializedAs keeps values saved under the old field names.
        /// </summary>
        [FormerlySerializedAs("BoolName")][SerializeField]
        private string m_boolName;
        [FormerlySerializedAs("Value")][SerializeField]
        private bool m_value;

        [SerializeField]
        private Animator m_animator;

        public override void Trigger(Collider collider, GameObject actor)
        {
            Animator animator = m_animator != null ? m_animator : actor.GetComponent<Animator>();
            if (animator != null)
            {
                animator.SetBool(m_boolName, m_value);
            }
        }
    }
}
