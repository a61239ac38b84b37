/*
 * Moves an AI pawn between exploration, battle, interrogation and cutscene modes. Leaving
 * exploration saves the current pose, then turns off the NavMeshAgent and the pawn component.
 * Returning restores the saved pose or a flee point and re-enables them. Each update steps the
 * state machine and, only in Exploration or Boat state, sets walk and run animator bools from the
 * agent's velocity.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.AI;

namespace Sellaren.SelveNex
{
    [RequireComponent(typeof(ATAIStateMachine))]
    public class ATAIController : AIController
    {
        #region Serialized Fields

        /// <summary>
        /// Zero turns Fidget into a no-op. Otherwise the animator's fidget index is drawn at random
        /// from 0 up to this count.
        /// </summary>
        [SerializeField] int m_numberOfFidgetAnims = 0;

        // State Machine
        [SerializeField] ATPawnStateMachine m_stateMachine = null;
        [SerializeField] ATAIPawn m_aiPawn = null;
        [SerializeField] NavMeshAgent m_agent = null;
        [SerializeField] Animator m_animator = null;
        [SerializeField] IAIAnimationHandler m_animHandler = null;

        #endregion

        #region Public Variables

        [NonSerialized] public Vector3 movement;

        #endregion

        #region Class Variables

        /// <summary>
        /// Pose captured when exploration ends. Interrogation and battle restore it when they
        /// return to exploration.
        /// </summary>
        private Vector3 m_savedPosition;
        private Quaternion m_savedRotation;
        private bool m_isRunning = false;
        /// <summary>
        /// Parameter hashes computed once per instance, so animator calls avoid string lookups.
        /// </summary>
        int m_animIsWalkingID = Animator.StringToHash("IsWalking"),
            m_animKnockedOutID = Animator.StringToHash("KnockedOut"),
            m_animIsRunningID = Animator.StringToHash("IsRunning"),
            m_animFidgetingID = Animator.StringToHash("Fidgeting"),
            m_animFidgetNumberID = Animator.StringToHash("FidgetNumber");

        #endregion

        #region MonoBehaviour Functions
        /// <summary>
        /// References not assigned in the inspector are looked up on the same GameObject. The speed
        /// assignment reads m_aiPawn, so when an agent exists, an ATAIPawn must be found as well.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            if(m_stateMachine == null)
            {
                m_stateMachine = GetComponent<ATPawnStateMachine>();
            }

            if(m_aiPawn == null)
            {
                m_aiPawn = GetComponent<ATAIPawn>();
            }

            if(m_agent == null)
            {
                m_agent = GetComponent<NavMeshAgent>();
            }

            if(m_animator == null)
            {
                m_animator = GetComponent<Animator>();
            }

            if(m_animHandler == null)
            {
                m_animHandler = GetComponent<IAIAnimationHandler>();
            }

            if(m_agent != null)
            {
                m_agent.speed = m_aiPawn.walkSpeed;
            }
        }

        private void StartExplorationState(Vector3 position, Quaternion rotation)
        {
            transform.position = position;
            transform.rotation = rotation;

            // The agent is turned back on only for a pawn off the ship that has info and is alive.
            // A dead pawn with a squad triggers the squad's death handling instead. The pawn
            // component is re-enabled in every case.
            if(!m_aiPawn.isOnShip && m_agent && m_aiPawn.info)
            {
                if(m_aiPawn.isAlive)
                {
                    m_agent.enabled = true;
                }
                else if(m_aiPawn.hasSquad)
                {
                    m_aiPawn.SquadDeath();
                }
            }

            m_aiPawn.enabled = true;

            m_stateMachine.StartExplorationState();
        }

        private void EndExplorationState(Vector3 position, Quaternion rotation)
        {
            // The saved pose is whatever the transform holds at this call. It is taken before the
            // move, so it is the spot exploration later resumes from.
            m_savedPosition = transform.position;
            m_savedRotation = transform.rotation;

            transform.position = position;
            transform.rotation = rotation;

            if(m_agent)
            {
                m_agent.enabled = false;
            }

            m_aiPawn.enabled = false;
        }

        public void StartBattleState(Vector3 position, Quaternion rotation)
        {
            EndExplorationState(position, rotation);
            m_stateMachine.StartBattleState();

            // The state machine enters battle before the pawn's info is told the battle started.
            m_aiPawn.info.StartBattle();
        }

        public void StartInterrogationState(Transform newTransform)
        {
            EndExplorationState(newTransform.position, newTransform.rotation);

            m_stateMachine.StartInterrogationState();
        }

        public void EndInterrogationState()
        {
            // Animations are refreshed before the state machine leaves interrogation. The pawn
            // then returns to the pose saved when interrogation began.
            if(m_animHandler != null)
            {
                m_animHandler.UpdateAnimations();
            }

            m_stateMachine.EndInterrogationState();
            StartExplorationState(m_savedPosition, m_savedRotation);
        }

        public void EndBattleState(Transform fleeTransform = null)
        {
            // The pawn finishes its battle before its pose is chosen and exploration restarts.
            m_aiPawn.EndBattle(fleeTransform);

            Vector3 newPos;
            Quaternion newRot;

                // this will need to change if a ship ever leaves the ship.
            if(m_aiPawn.isOnShip)
            {
                newPos = transform.position;
                newRot = transform.rotation;
            }
            else
            {
                // The flee point is used only when one is given and the battle controller reports
                // the party ran. Otherwise the pawn goes back to where it was when the battle
                // began.
                bool shouldFlee = fleeTransform != null && SelveNexGame.ATInstance.battleController.ranFromPreviousBattle;
                newPos = shouldFlee ? fleeTransform.position : m_savedPosition;
                newRot = shouldFlee ? fleeTransform.rotation : m_savedRotation;
            }

            StartExplorationState(newPos, newRot);
        }

        public void StartCutscene()
        {

            // Unlike StopCutscene, nothing here is null-checked, so both the animator and the
            // agent must exist.
            m_animator.enabled = false;
            m_agent.enabled = false;

            m_stateMachine.StartCutscene();
        }

        /// <summary>
        /// Re-enables the agent whatever its state before the cutscene. The state machine is not
        /// notified.
        /// </summary>
        public void StopCutscene()
        {
            if(m_animator != null)
            {
                m_animator.enabled = true;
            }

            if(m_agent != null)
            {
                m_agent.enabled = true;
            }

            if(m_animHandler != null)
            {
                m_animHandler.UpdateAnimations();
            }
        }

        public override void DoUpdate()
        {
            base.DoUpdate();

            // SMUpdate runs before LateSMUpdate on each tick. Animation bools are written only
            // outside battle and interrogation states.
            m_stateMachine.SMUpdate();

            m_stateMachine.LateSMUpdate();

            if(SelveNexGame.ATInstance.inGameState == InGameState.Exploration || SelveNexGame.ATInstance.inGameState == InGameState.Boat)
            {
                UpdateAnimations();
            }
        }

        #endregion

        #region Class Functions

        internal void SetKnockedOut(bool knockedOut)
        {
            if(m_animator)
            {
                m_animator.SetBool(m_animKnockedOutID, knockedOut);
            }
        }

        /// <summary>
        /// The flag decides which of IsWalking and IsRunning UpdateAnimations drives. The other one
        /// is forced to false there.
        /// </summary>
        internal void SetRunning(bool running)
        {
            m_animator.SetBool(m_animIsRunningID, running);
            m_isRunning = running;
        }

        internal void Fidget()
        {
            if(m_numberOfFidgetAnims == 0)
            {
                return;
            }
            m_animator.SetInteger(m_animFidgetNumberID, SelveNexGame.ATInstance.random.Range(0, m_numberOfFidgetAnims));
            m_animator.SetTrigger(m_animFidgetingID);
        }

        #endregion

        #region Animation Updating
        private void UpdateAnimations()
        {
            if(m_animator != null)
            {
                // Vertical velocity is dropped, so slopes and falls do not count as walking.
                Vector3 vel = m_agent.velocity;
                vel.y = 0;

                // activate different animations based on the state of our agent and player
                if(m_isRunning)
                {
                    m_animator.SetBool(m_animIsWalkingID, false);
                    if(Mathf.Approximately(m_agent.speed, 0.0f))
                    {
                        // agent is not supposed to move, let's make sure it's no longer drifting and causing the walking animation to play
                        m_animator.SetBool(m_animIsRunningID, vel.magnitude > 0.05f);
                    }
                    else
                    {
                        // Movement is measured against the agent's own speed. At speed 4, a
                        // velocity of 0.1 gives a ratio of 0.025, which leaves the bool false,
                        // while 0.2 gives 0.05, which sets it true.
                        float ratio = vel.magnitude / m_agent.speed;
                        m_animator.SetBool(m_animIsRunningID, ratio > 0.03f);
                    }
                }
                else
                {
                    m_animator.SetBool(m_animIsRunningID, false);
                    // With a zero speed no ratio can be formed, so a fixed threshold of 0.05 on
                    // horizontal speed is used instead.
                    if(Mathf.Approximately(m_agent.speed, 0.0f))
                    {
                        // agent is not supposed to move, let's make sure it's no longer drifting and causing the walking animation to play
                        m_animator.SetBool(m_animIsWalkingID, vel.magnitude > 0.05f);
                    }
                    else
                    {
                        float ratio = vel.magnitude / m_agent.speed;
                        m_animator.SetBool(m_animIsWalkingID, ratio > 0.03f);
                    }
                }
            }
        }
        #endregion
    }
}
