/*
 * Controls the arrow on the central training button. SetArrowDirection turns the arrow image
 * toward a 2D direction and sets the animator's IsMoving flag, and SetArrowNone clears that flag.
 */
namespace Sellaren.SelveNex
{
    using UnityEngine;

    public class TrainingSelectionButton : BaseObject
    {
        [SerializeField] private GameObject m_arrowImage;
        [SerializeField] private Animator m_arrowAnimator;
        private int m_animIsMovingID;
        private int m_animStateMoveID;
        private int m_animStateReturnID;

        public GameObject ArrowImage { set { m_arrowImage = value; } get { return m_arrowImage; } }

        /// <summary>
        /// Parameter and state names are hashed here, so the arrow methods depend on Awake having
        /// run.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            m_animIsMovingID = Animator.StringToHash("IsMoving");
            m_animStateMoveID = Animator.StringToHash("MOVE");
            m_animStateReturnID = Animator.StringToHash("RETURN");
        }

        /*! @brief Function to start training the current player character*/
        public void StartTraining()
        {
            ClearAllAnimTriggers();
        }

        /*! @brief Function to exit the training*/
        public void EndTraining()
        {
            ClearAllAnimTriggers();
        }

        private void ClearAllAnimTriggers()
        {
        }


        /**
        Function to set direction of training arrow
        @param direction Direction in Vector2
        */
        public void SetArrowDirection(Vector2 direction)
        {
            if (m_arrowAnimator)
            {
                // If the arrow is in its RETURN state, playback jumps straight back to MOVE.
                if (m_arrowAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash == m_animStateReturnID)
                {
                    m_arrowAnimator.StopPlayback();
                    m_arrowAnimator.Play(m_animStateMoveID);
                }
                m_arrowAnimator.SetBool(m_animIsMovingID, true);
            }

            // Downward input is flattened so the arrow stays in the upper half. Vector2.Angle is
            // unsigned (0 to 180), so it is negated for rightward input, since a positive z angle
            // turns counterclockwise. For example, (1, 0) gives 90, negated to -90 to point right,
            // while (-1, -1) becomes (-1, 0), giving 90 to point left.
            if (direction.y < 0)
            {
                direction.y = 0;
            }
            float angle = Vector2.Angle(Vector2.up, direction);
            if (direction.x > 0)
            {
                angle = -angle;
            }
            m_arrowImage.transform.rotation = Quaternion.Euler(0, 0, angle);
        }

        /**
        Function to set no direction of training arrow
        */
        public void SetArrowNone()
        {
            m_arrowAnimator.SetBool(m_animIsMovingID, false);
        }
    }
}
