using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// Base for the enemy analysis panel parts. Subclasses must implement Setup; the other hooks do
    /// nothing unless overridden.
    /// </summary>
    public abstract class AnalyzeElement : MonoBehaviour
    {
        //Animator condition
        public delegate bool AnimatorCondition();

        //References
        protected SelveNexGame m_game;

        //Components
        protected Animator m_animator;

        //Analyze Controller
        private AnalyzeController m_analyzeController;

        //PROPERTIES
        public Animator Animator { get { return m_animator; } }

        //Analyze Controller
        protected AnalyzeController AnalyzeController
        {
            get
            {
                return m_analyzeController;
            }
        }

        //INITIALIZATION
        protected virtual void Awake()
        {
            // SelveNexGame.ATInstance must exist before this Awake runs, because the analyze
            // controller is read from it here.
            m_game = SelveNexGame.ATInstance;
            //Analyze contorller
            m_analyzeController = m_game.analyzeController;
            //Component
            m_animator = GetComponent<Animator>();
        }

        //Initialize element
        public virtual void InitializeElement(object data = null)
        {

        }

        //Setup
        public abstract void Setup(IBattlePawn enemy, object data = null);

        //Clean view , deactivate all
        public virtual void Clean()
        {

        }

        //Animate the element, for begin entry
        public virtual void AnimateEntry()
        {

        }

        //Set animator trigger and part
        public void SetTrigger(int animationHash, AnimatorCondition condition = null)
        {
            if (m_animator != null)
            {
                // The condition is only evaluated when an Animator exists. A null condition means
                // always apply.
                if (condition == null || condition())
                {
                    m_animator.SetTrigger(animationHash);
                }
            }
        }

        public void SetInt(int animationHash,int value, AnimatorCondition condition = null)
        {
            if (m_animator != null)
            {
                if (condition == null || condition())
                {
                    m_animator.SetInteger(animationHash, value);
                }
            }

        }

    }

}
