/*
 * A grab handle whose grab collider is switched on by ActivateGrab and off by DeactivateGrab,
 * which also clears ReachedConstraint. When the base Grab reports reaching a constraint at the
 * configured target point, it triggers the listed events, disables the collider, sets
 * ReachedConstraint and puts the party leader's state machine back to Idle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class SaveBMOHandleGrab : Grab
    {

        [SerializeField]
        private Transform m_targetPushPullPoint;
        [HideInInspector]
        [SerializeField]
        private List<TriggerEvent> m_onTargetPointReached = new List<TriggerEvent>();

        private bool m_reachedConstraint = false;

        public bool ReachedConstraint { get { return m_reachedConstraint; } }

        public void ActivateGrab()
        {
            m_grabCollider.enabled = true;
        }

        public void DeactivateGrab()
        {
            m_grabCollider.enabled = false;
            m_reachedConstraint = false;
        }

        internal override void DoGrab(ATPlayerPawn m_atPlayerPawn)
        {
            // StopAllCoroutines affects only coroutines started on this MonoBehaviour.
            StopAllCoroutines();
            base.DoGrab(m_atPlayerPawn);
        }

        protected override void OnReachConstraint(Transform pushPullPoint)
        {
            // Constraints reached at any other push-pull point are ignored.
            if (pushPullPoint == m_targetPushPullPoint)
            {
                for (int i = 0, count = m_onTargetPointReached.Count; i < count; i++)
                {
                    m_onTargetPointReached[i].Trigger(null, null);
                }

                // deactivate grab collider so nothing wonky can happen
                m_grabCollider.enabled = false;
                m_reachedConstraint = true;

                // activate player controls, player was deactivated while pulling BMO
                // make call to ATInstance and fetch player pawn -> idle
                SelveNexGame.ATInstance.party.leader.GetComponent<ATPlayerStateMachine>().currentState = ATPlayerStateMachine.States.Idle;
            }
        }
    }
}
