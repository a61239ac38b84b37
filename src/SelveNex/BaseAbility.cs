/*
 * Base for party abilities that holds the active flag and the input manager. Activate triggers an
 * optional tutorial while it is incomplete, and Deactivate marks that tutorial completed.
 * Subclasses override the gating checks and UpdateAbility.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public abstract class BaseAbility : MonoBehaviour
    {
        [SerializeField]
        private TutorialEvent m_abilityTutorial;

        protected bool m_isActive;
        public bool IsActive => m_isActive;

        protected ATInputManager m_atInput;

        protected virtual void Start()
        {
            // Filled in Start, so m_atInput is null before then.
            m_atInput = SelveNexGame.ATInstance.atInputManager;
        }

        #region Virtual Functions
        public virtual bool CanActivateAbility() { return true; }
        public virtual bool CanReplaceAbility() { return false; }
        /// <summary>
        /// By default the leader can only be switched while the ability is inactive.
        /// </summary>
        public virtual bool CanSwitchLeader() { return !m_isActive; }

        public virtual void Activate()
        {
            if (m_abilityTutorial != null && !m_abilityTutorial.IsCompleted())
            {
                m_abilityTutorial.Trigger(null, gameObject);
            }

            m_isActive = true;
        }

        public virtual void UpdateAbility()
        {

        }

        public virtual void Deactivate()
        {
            m_isActive = false;
            if (m_abilityTutorial != null && !m_abilityTutorial.IsCompleted())
            {
                m_abilityTutorial.Completed();
            }
        }
        #endregion
    }
}
