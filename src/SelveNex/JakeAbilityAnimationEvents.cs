/*
 * Receives root motion and animation events from the Animator on Jake's model and passes them to
 * the scooter ability, the stretch-move ability and a Boat found two levels up the hierarchy. Each
 * frame, root motion is applied to a separate Rigidbody. Between StartRootLerp and StopRootLerp,
 * the body's height is also eased toward the stretch-move target.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class JakeAbilityAnimationEvents : MonoBehaviour
    {
        [SerializeField]
        protected Rigidbody m_jakeRigidbody;

        [SerializeField]
        protected JakeScooterAbility m_scooterAbility;

        [SerializeField]
        protected JakeStretchMoveAbility m_stretchMoveAbility;

        protected Boat m_boat;
        protected Animator m_animator;

        private bool m_lerpRoot;
        private float m_lerpTimer;
        /// <summary>
        /// Length of the height lerp, in seconds.
        /// </summary>
        private float m_lerpTime = 0.66666668f;

        private void Awake()
        {
            m_animator = GetComponent<Animator>();
        }

        private void OnAnimatorMove()
        {
            if (m_jakeRigidbody != null)
            {
                // Root motion is moved through the Rigidbody by adding the Animator's
                // deltaPosition, not applied to this transform.
                m_jakeRigidbody.MovePosition(m_jakeRigidbody.position + m_animator.deltaPosition);
                
                if (m_lerpRoot)
                {
                    Vector3 targetPos = m_stretchMoveAbility.TargetPosition;
                    Vector3 pos = m_jakeRigidbody.position;
                    
                    m_lerpTimer += Time.deltaTime;
                    if (m_lerpTimer > m_lerpTime)
                    {
                        m_lerpTimer = m_lerpTime;
                    }
                    
                    // The lerp starts from the current height each frame, so each step closes a
                    // fraction of the remaining gap. Once the clamped timer reaches m_lerpTime,
                    // the fraction is 1 and the height lands on the target.
                    pos.y = Mathf.Lerp(m_jakeRigidbody.position.y, targetPos.y, m_lerpTimer / m_lerpTime);
                    m_jakeRigidbody.position = pos;
                }
            }           
        }

        private void MorphIntoScooter()
        {
            m_scooterAbility.MorphIntoScooter();
        }

        private void FinishNormalMorphing()
        {
            m_scooterAbility.FinishNormalMorphing();
        }

        private void TrackAttachmentPoint()
        {
            m_stretchMoveAbility.TrackAttachmentPoint();
        }

        private void DetachCharactersFromHand()
        {
            m_stretchMoveAbility.DetachCharactersFromHand();
        }

        private void DeactivateStretchMove()
        {
            m_stretchMoveAbility.Deactivate();
        }

        public void ActivateFishingHand()
        {
            if (m_boat == null)
            {
                // The Boat is looked up on first use. If the grandparent has none, the call is
                // skipped and the lookup is tried again next time.
                m_boat = this.transform.parent.parent.GetComponent<Boat>();
            }

            if (m_boat != null)
                m_boat.ActivateFishingHand();
        }

        public void EndFishGrab()
        {
            if (m_boat == null)
            {
                m_boat = this.transform.parent.parent.GetComponent<Boat>();
            }
            
            if(m_boat != null)
                m_boat.EndFishGrabJake();
        }

        private void StartRootLerp()
        {
            m_lerpRoot = true;
            // Resetting the timer makes each lerp start from fraction zero.
            m_lerpTimer = 0f;
        }

        private void StopRootLerp()
        {
            m_lerpRoot = false;
            
            Vector3 pos = m_jakeRigidbody.position;
            // Snaps the height to the target, so the lerp ends exactly there even if it was cut
            // short.
            pos.y = m_stretchMoveAbility.TargetPosition.y;
            m_jakeRigidbody.position = pos;
        }
    }
}
