/*
 * Drives the center of the radial menu, where a cancel button, an ultimate button and a direction
 * arrow are shown through two animators. The selection menu calls StartBattle and EndBattle around
 * a fight and the Show and Hide methods on state changes. It also forwards arrow input to
 * SetArrowDirection. Each Show or Hide call clears the pending button triggers first, so only the
 * latest request stays queued.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
	public class BattleActionSelectionCenterButton : BaseObject
	{
        [SerializeField]
        private Animator m_buttonAnimator;

        [SerializeField]
        private GameObject m_arrowImage;

        [SerializeField]
        private Animator m_arrowAnimator;

        [SerializeField]
        private GameObject m_cancelButton;

        [SerializeField]
        private GameObject m_ultimateButton;

        private int m_animShowUltimateButtonID;

        private int m_animShowBackButtonID;

        private int m_animButtonPressedID;

        private int m_animHideButtonID;

        private int m_animIsMovingID;

        private int m_animStateMoveID;

        private int m_animStateReturnID;

        public Animator ButtonAnimator {
            get { return m_buttonAnimator;} 
            set { m_buttonAnimator = value; }
        }

        public GameObject ArrowImage {
            get { return m_arrowImage; }
            set { m_arrowImage = value; }
        }

        public Animator ArrowAnimator {
            get { return m_arrowAnimator; }
            set { m_arrowAnimator = value; }
        }

        public GameObject CancelButton {
            get { return m_cancelButton; }
            set { m_cancelButton = value; }
        }

        public GameObject UltimateButton {
            get { return m_ultimateButton; }
            set { m_ultimateButton = value; }
        }

        /// <summary>
        /// Hashes the trigger, bool and state names once, because every later animator call uses
        /// only these IDs.
        /// </summary>
        protected override void Awake ()
        {
            base.Awake ();
            m_animShowUltimateButtonID = Animator.StringToHash ("ShowUltimateButton");
            m_animShowBackButtonID = Animator.StringToHash ("ShowBackButton");
            m_animButtonPressedID = Animator.StringToHash ("ButtonPressed");
            m_animHideButtonID = Animator.StringToHash ("HideButton");
            m_animIsMovingID = Animator.StringToHash ("IsMoving");
            m_animStateMoveID = Animator.StringToHash ("MOVE");
            m_animStateReturnID = Animator.StringToHash ("RETURN");
        }

        public void StartBattle ()
        {
            // Both child objects are reactivated at battle start. After that, their visibility is
            // left to the button animator.
            m_cancelButton.SetActive (true);
            m_ultimateButton.SetActive (true);
            ClearAllAnimTriggers ();
        }

        public void EndBattle ()
        {
            ClearAllAnimTriggers ();
        }

        private void ClearAllAnimTriggers ()
        {
            // Triggers are only reset while the animator is active and enabled. A disabled
            // animator keeps whatever triggers were set before it was disabled.
            if (m_buttonAnimator && m_buttonAnimator.isActiveAndEnabled) {
                m_buttonAnimator.ResetTrigger (m_animShowUltimateButtonID);
                m_buttonAnimator.ResetTrigger (m_animShowBackButtonID);
                m_buttonAnimator.ResetTrigger (m_animButtonPressedID);
                m_buttonAnimator.ResetTrigger (m_animHideButtonID);
            }
        }

        public void SetArrowDirection (Vector2 direction, bool show)
        {
            if (show) {
                if (m_arrowAnimator) {
                    // If the arrow is playing its RETURN state, it jumps straight to MOVE so new
                    // input does not wait for the return to finish.
                    if (m_arrowAnimator.GetCurrentAnimatorStateInfo (0).shortNameHash == m_animStateReturnID) {
                        m_arrowAnimator.StopPlayback ();
                        m_arrowAnimator.Play (m_animStateMoveID);
                    }
                    m_arrowAnimator.SetBool (m_animIsMovingID, true);
                }
                // Downward input is flattened to horizontal, so the arrow only rotates through the
                // upper half circle.
                if (direction.y < 0) {
                    direction.y = 0.0f;
                }
                // The angle from up is negated for rightward input. For example, (1,0) gives 90,
                // which becomes -90 and points right, while (-1,-1) becomes (-1,0) and stays at
                // 90, pointing left.
                float angle = Vector2.Angle(Vector2.up, direction);
                if (direction.x > 0) {
                    angle = -angle;
                }
                m_arrowImage.transform.rotation = Quaternion.Euler (0.0f, 0.0f, angle);
            } else if (m_arrowAnimator) {
                m_arrowAnimator.SetBool (m_animIsMovingID, false);
            }
        }

        public void ShowCancelButton ()
        {
            ClearAllAnimTriggers ();
            if (m_buttonAnimator) {
                m_buttonAnimator.SetTrigger (m_animShowBackButtonID);
            }
        }

        public void ShowUltimateButton ()
        {
            ClearAllAnimTriggers ();
            if (m_buttonAnimator) {
                m_buttonAnimator.SetTrigger (m_animShowUltimateButtonID);
            }
        }

        public void HideButtons()
        {
            ClearAllAnimTriggers();
            if (m_buttonAnimator)
            {
                m_buttonAnimator.SetTrigger(m_animHideButtonID);
            }
        }
    }
}
