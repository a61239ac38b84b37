/*
 * Drives a player pawn through movement, party, boat and ability states, each handled by methods
 * named <State>_EnterState, <State>_Update and <State>_ExitState after the States members. States
 * write a velocity into the controller's movement, and LateGlobalUpdate adds that plus the pawn's
 * external velocity into the transform every frame. Pawn events (death, boarding or leaving a
 * boat, reaching an off-mesh link) and the internal methods called from outside switch states;
 * Spawn hands off to Idle at once. Off-mesh links are crossed by a coroutine that turns the pawn,
 * launches it in PartyJump and then restores the prior state or a queued leader switch. Non-leader
 * party members chase a target position from the pawn through the NavMeshAgent and teleport when
 * too far behind.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

namespace Sellaren.SelveNex
{
    [RequireComponent(typeof(PlayerPawn))]
    [RequireComponent(typeof(PlayerController))]
    public class ATPlayerStateMachine : StateMachine
    {
        /// <summary>
        /// True only while in Fall when the downward raycast at fall start found no walkable ground
        /// within the pawn's minFallDistance; cleared again on leaving Fall.
        /// </summary>
        public bool CanPlayFallAnim { get{ return m_canPlayFallAnim; } }
        public bool IsTraversingOffMeshLink { get { return m_isOffMeshLinkJumping; } }

        private ATPlayerPawn m_pawn;
        private ATPlayerController m_controller;

        // Party Stuff
        private Vector3 m_lastLeaderPosition;
        /// <summary>
        /// Set by BecomeLeader while in PartyWait so PartyWait_Update starts reacting to player
        /// input; FollowLeader and StandGround clear it.
        /// </summary>
        private bool m_canBecomeLeader;

        // Idle Stuff
        private float m_nextFidgetTime;

        // Keep track of our last walk position for slope issues
        private float m_recordSafeLandTimer;
        /// <summary>
        /// Interval in seconds between recordings of a safe position for fall respawns, counted
        /// down with UpdateManager.deltaTime.
        /// </summary>
        private static float TimeToRecordSafeLand = 0.25f;

        /// <summary>
        /// When set, LateGlobalUpdate stops moving the transform, while states still run and keep
        /// writing movement.
        /// </summary>
        [NonSerialized]
        public bool disableMovement;
        private bool m_canPlayFallAnim;

        private NavMeshAgent m_agent;
        private float m_agentDefaultAngularSpeed;
        /// <summary>
        /// A party jump whose end point is more than this many units above the pawn uses
        /// HeightJumpTime instead of JumpTime.
        /// </summary>
        private const float MinHeightJumpParty = 1f;
        private const float JumpTime = 0.5f;
        private const float HeightJumpTime = 0.6f;

        /// <summary>
        /// The off-mesh link coroutine keeps turning until the facing is within this many degrees
        /// of the jump direction.
        /// </summary>
        private const float JumpMaxRotateAngle = 5f;

        /// <summary>
        /// Teleport state flags: m_justTeleported holds the state until streaming has settled,
        /// m_queueForLoad waits for a possible level load to begin, and m_teleportLoadWaitTimeout
        /// bounds that wait.
        /// </summary>
        private bool m_justTeleported;
        private bool m_queueForLoad;
        private float m_teleportLoadWaitTimeout;

        public enum States
        {
            Spawn,
            Idle,
            Walk,
            PartyIdle,
            PartyFollow,
            PartyWait,
            PartyJump,
            SplitPartyIdle,
            Jump,
            Fall,
            Slide,
            Death,
            Elevation,
            Sailing,
            Disembark,
            Pickup,
            Putdown,
            Grab,
            Cutscene,
            Teleport,
            Scooter,
            StretchMove
        }

        #region MonoBehaviour Callbacks

        protected override void Awake()
        {
            base.Awake();

            // Registers the States enum with the base StateMachine; the handler methods below are
            // named after its members.
            InitializeStates<States>();

            m_controller = GetComponent<ATPlayerController>();
            m_pawn = GetComponent<ATPlayerPawn>();

            m_pawn.OnDeath += HandleDeath;

            m_pawn.OnEnterBoat += HandleEnterBoat;
            m_pawn.OnExitBoat += HandleExitBoat;
            m_pawn.OnOffMeshLink += HandleOnOffMeshLink;

            // Entering Spawn routes straight on to Idle through Spawn_EnterState.
            currentState = States.Spawn;

            m_game = SelveNexGame.ATInstance;

            m_agent = GetComponent<NavMeshAgent>();
            // Kept so the agent's turn rate can be restored after jumps and scooter use, which set
            // it to zero.
            m_agentDefaultAngularSpeed = m_agent.angularSpeed;

            // A single-bit mask for the Destructible layer, used by the raycast in
            // CheckForDestructibles.
            m_destructibleLayerMask = 1 << LayerMask.NameToLayer("Destructible");
        }

        protected override void Start()
        {
            base.Start();

            m_recordSafeLandTimer = TimeToRecordSafeLand;
        }

        protected override void LateGlobalUpdate()
        {
            if (disableMovement)
                return;

            // Integrates the frame's velocity into position: the state-written movement plus the
            // pawn's external velocity (used by party jumps), times the controller's delta time.
            m_controller.transform.position += (m_controller.movement + m_pawn.externalVelocity) * m_controller.deltaTime;
        }

        #endregion

        #region Events

        private void HandleDeath(IBattlePawn instigator, IBattlePawn pawn, bool overskronked)
        {
        }

        public void HandleEnterBoat()
        {
            currentState = States.Sailing;
        }

        public void HandleExitBoat()
        {
            currentState = States.Disembark;
        }

        private void HandleOnOffMeshLink(NavMeshAgent agent)
        {
            // Off-mesh links are ignored during StretchMove; currentState is checked for null
            // before Equals because the base may have none yet.
            if (currentState != null && currentState.Equals(States.StretchMove))
            {
                return;
            }
            // The jump target is the link's end point; the agent's own traversal is finished later
            // through FinishOffMeshLink.
            Vector3 posToJump = agent.currentOffMeshLinkData.endPos;
            m_navmeshJumpCoroutine = StartCoroutine(OffMeshLinkJump(posToJump));
        }
        #endregion

        #region Party Jump Logic
        
        private IEnumerator OffMeshLinkJump(Vector3 posToJump)
        {
            // Captured so the pawn can return to what it was doing once the jump ends, unless a
            // queued leader switch takes over.
            States previousState = (States)currentState;
            currentState = States.PartyJump;
            m_pawn.isPartyJumping = true;
            // Zero turn rate keeps the NavMeshAgent from rotating the pawn while this coroutine
            // turns it by hand.
            m_agent.angularSpeed = 0f;
           
            Vector3 jumpDir = posToJump - transform.position;
            jumpDir.y = 0f;
            jumpDir.Normalize();
            Quaternion lookRotation = Quaternion.LookRotation(jumpDir);

            // Turns toward the flattened jump direction at the agent's default turn rate, one step
            // per frame, before any velocity is applied.
            while (Math.Abs(Quaternion.Angle(transform.rotation, lookRotation)) > JumpMaxRotateAngle)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, lookRotation, m_agentDefaultAngularSpeed * UpdateManager.deltaTime);
                yield return null;
            }

            // For example an end point 1.5 units higher than the pawn is a height jump and takes
            // 0.6 s; a flat jump takes 0.5 s.
            bool isHeightJump = (posToJump.y - transform.position.y) > MinHeightJumpParty;
            float jumpTime = isHeightJump ? HeightJumpTime : JumpTime;
            // Launch velocity is the displacement divided by the jump time plus an upward term of
            // gravity × time²; with a displacement of (2, 1, 0), time 0.5 and gravity 10 it is (4,
            // 2, 0) + (0, 2.5, 0) = (4, 4.5, 0). PartyJump_Update then takes gravity off it each
            // frame.
            Vector3 initJumpVelocity = ((posToJump - transform.position) * (1f / jumpTime)) + new Vector3(0f, m_pawn.gravity * jumpTime * jumpTime, 0f);
            m_pawn.externalVelocity = initJumpVelocity;
            m_isOffMeshLinkJumping = true;
            // m_isOffMeshLinkJumping gates the gravity in PartyJump_Update, so the arc only starts
            // after the turn has finished.
            yield return new WaitForSeconds(jumpTime);
            // In exploration the pawn is snapped exactly onto the link end after the timed arc.
            if(m_controller.IsInExploration())
            {
                transform.position = posToJump;
            }

            RestoreFromOffMeshLinkJump();
            // When this pawn is the one queued to take the lead, the party performs the switch
            // instead of the previous state being restored.
            if (m_pawn.party != null && m_pawn.party.IsLeaderQueued && m_pawn.party.PawnLeaderQueued == m_pawn)
            {
                m_pawn.party.SwitchToQueuedLeader();
            }
            else
            {

                currentState = previousState;
            }
        }

        /// <summary>
        /// Used when PartyJump is left, so a jump cut short by another state change has its
        /// coroutine stopped and agent settings restored.
        /// </summary>
        private void StopOffMeshLinkJump()
        {
            StopCoroutine(m_navmeshJumpCoroutine);
            RestoreFromOffMeshLinkJump();
        }

        /// <summary>
        /// Undoes what OffMeshLinkJump set up: finishes the agent's link traversal, clears both
        /// jump flags and restores the agent's turn rate.
        /// </summary>
        private void RestoreFromOffMeshLinkJump()
        {
            m_pawn.FinishOffMeshLink(m_controller.IsInExploration());
            m_pawn.isPartyJumping = false;
            m_isOffMeshLinkJumping = false;
            m_agent.angularSpeed = m_agentDefaultAngularSpeed;
        }
        #endregion
        #region Exteranl Control

        /// <summary>
        /// Returns false and leaves the state unchanged only when a standing-ground pawn
        /// (PartyWait) is asked without override; otherwise switches to PartyFollow and returns
        /// true.
        /// </summary>
        public bool FollowLeader(bool overrideStandGround = true)
        {
            m_canBecomeLeader = false;

            if (!overrideStandGround && (States)currentState == States.PartyWait)
                return false;

            currentState = States.PartyFollow;
            return true;
        }

        /// <summary>
        /// A waiting pawn keeps its PartyWait state but starts accepting input; any other state
        /// goes through Disembark, whose update sends a leader to Idle.
        /// </summary>
        public void BecomeLeader()
        {
            if ((States)currentState == States.PartyWait)
                m_canBecomeLeader = true;
            else
                currentState = States.Disembark;
        }

        public void SplitFromParty()
        {
            currentState = States.SplitPartyIdle;
        }

        public void RejoinParty()
        {
            currentState = States.PartyFollow;
        }

        internal void StartScooter()
        {
            currentState = States.Scooter;
        }

        internal void StartStretchMove()
        {
            currentState = States.StretchMove;
        }

        /// <summary>
        /// Forces a ground update before choosing the idle state so the next state starts from
        /// fresh ground data.
        /// </summary>
        internal void StopAbility()
        {
            m_controller.ForceGroundUpdate();
            ReturnToIdle(m_pawn.IsLeader);
        }

        internal void StartCutscene()
        {
            currentState = States.Cutscene;
        }

        /// <summary>
        /// After a cutscene on a boat the pawn goes back to Sailing when still aboard, and to
        /// Disembark, which picks Idle or PartyIdle, when not.
        /// </summary>
        internal void StopCutscene(bool isLeader, bool onBoat)
        {
            if (onBoat)
            {
                currentState = m_pawn.IsOnABoat() ? States.Sailing : States.Disembark;
            }
            else
            {
                ReturnToIdle(isLeader);
            }
        }

        internal void StartInterrogation()
        {
            currentState = States.Cutscene;
        }

        internal void StopInterrogation(bool isLeader)
        {
            ReturnToIdle(isLeader);
        }

        internal void StopSidequestDialog(bool isLeader)
        {
            ReturnToIdle(isLeader);
        }

        /// <summary>
        /// Leader goes to Idle, a pawn with a party to PartyIdle, and a pawn without one to
        /// SplitPartyIdle, which is assigned only when it is not already the current state.
        /// </summary>
        internal void ReturnToIdle(bool isLeader)
        {
            if (isLeader)
            {
                currentState = States.Idle;
            }
            else
            {
                if (m_pawn.party != null)
                {
                    currentState = States.PartyIdle;
                }
                else
                {
                    if(currentState == null || !currentState.Equals(States.SplitPartyIdle))
                        currentState = States.SplitPartyIdle;
                }
            }
        }
        /// <summary>
        /// Clears any pending leadership so PartyWait ignores input until BecomeLeader is called
        /// again.
        /// </summary>
        internal void StandGround()
        {
            m_canBecomeLeader = false;
            currentState = States.PartyWait;
        }

        internal void Teleported()
        {
            currentState = States.Teleport;
        }

        /// <summary>
        /// Training while picking something up has no state of its own here; the pawn just returns
        /// to Idle.
        /// </summary>
        internal void StartTrainingWhilePickingUp()
        {
            // do nothing -> revert to walking / entering idle
            currentState = States.Idle;
        }
        #endregion

        #region Local Control

        private void SetFidgetTime()
        {
            MinMax fidgetMinMax = new MinMax(3f, 6f);
            // Schedules the next fidget min seconds from now plus a random fraction of delta; with
            // a random value of 0.5 it lands at 3 + 0.5 × delta seconds.
            m_nextFidgetTime = UpdateManager.time + fidgetMinMax.min + Singleton<Game>.Instance.random.value * fidgetMinMax.delta;
        }

        /// <summary>
        /// Counts the timer down each call and records the current position as the last walk
        /// position once it drops below zero, so at most one record per 0.25 s; Fall uses it for
        /// timed-out respawns.
        /// </summary>
        private void UpdateLastWalkPosition()
        {
            if (m_recordSafeLandTimer < 0f)
            {
                m_controller.SetLastWalkPosition(transform.position);
                m_recordSafeLandTimer = TimeToRecordSafeLand;
            }
            else
            {
                m_recordSafeLandTimer -= UpdateManager.deltaTime;
            }
        }

        private void CheckForDestructibles()
        {
            // Only the direction of this frame's movement is used; the probe length is fixed at
            // 1.5 units.
            Vector3 ourMovement = (m_controller.movement * m_controller.deltaTime).normalized;

            RaycastHit hit;
            // Any collider on the Destructible layer hit within 1.5 units ahead is handed to the
            // controller to check.
            if (Physics.Raycast(transform.position, ourMovement, out hit, 1.5f, m_destructibleLayerMask))
            {
                m_controller.CheckDestructible(hit.collider);
            }
        }

        private SelveNexGame m_game;
        private Coroutine m_navmeshJumpCoroutine;
        private int m_destructibleLayerMask;
        private bool m_isOffMeshLinkJumping;
        private float m_fallTimeout;
        #endregion

        #region States

        #region Spawn

        protected void Spawn_EnterState()
        {
            currentState = States.Idle;
        }

        #endregion

        #region Idle

        /// <summary>
        /// Clamping on, movement stopped and moving disabled keep an idle pawn in place; the first
        /// fidget is scheduled on entry.
        /// </summary>
        protected void Idle_EnterState()
        {
            m_controller.SetClamping(true);
            m_controller.Stop();
            m_controller.DisableMoving();

            SetFidgetTime();
        }

        /// <summary>
        /// Transitions are checked in priority order, and only the first match applies: slide, jump
        /// (only when grounded), pickup, putdown, grab, fall, walk, then abilities.
        /// </summary>
        protected void Idle_Update()
        {
            if (m_controller.IsSliding())
            {
                currentState = States.Slide;
            }
            else if (m_controller.wantsToJump && m_controller.MaintainingGround())
            {
                currentState = States.Jump;
            }
            else if (m_controller.wantsToPickup && !m_controller.isCarrying)
            { 
                currentState = States.Pickup;
            }
            else if (m_controller.wantsToPutdown && m_controller.isCarrying)
            { 
                currentState = States.Putdown;
            }
            else if (m_controller.wantsToGrab && m_controller.CheckGrab())
            {
                currentState = States.Grab;
            }
            else if (!m_controller.MaintainingGround())
            {
                currentState = States.Fall;
            }
            else if (m_controller.isWalking)
            {
                currentState = States.Walk;
            }
            else if (m_controller.wantsToActivatePrimaryAbility || m_controller.wantsToActivateSecondaryAbility)
            {
                m_pawn.ActivateAbilities(m_controller.wantsToActivatePrimaryAbility, m_controller.wantsToActivateSecondaryAbility);
            }

            // Fidgeting is checked every frame, even in the frame a transition was chosen.
            if (UpdateManager.time >= m_nextFidgetTime)
            {
                m_controller.Fidget();
                SetFidgetTime();
            }
        }

        protected void Idle_ExitState()
        {
            m_controller.EnableMoving();
        }

        #endregion

        #region Walk

        /// <summary>
        /// Each frame the input direction times movementSpeed becomes the velocity that
        /// LateGlobalUpdate applies.
        /// </summary>
        protected void Walk_Update()
        {
            if (m_controller.isWalking)
            {
                m_controller.movement = m_controller.LocalMovement() * m_controller.movementSpeed;
            }

            // The order differs from Idle: jump is not gated on ground and loss of ground is
            // checked before walking stops.
            if (m_controller.IsSliding())
            {
                currentState = States.Slide;
            }
            else if (m_controller.wantsToJump)
            {
                currentState = States.Jump;
            }
            else if (!m_controller.MaintainingGround())
            {
                currentState = States.Fall;
            }
            else if (!m_controller.isWalking)
            {
                currentState = States.Idle;
            }
            else if (m_controller.wantsToPickup && !m_controller.isCarrying)
            { 
                currentState = States.Pickup;
            }
            else if (m_controller.wantsToPutdown && m_controller.isCarrying)
            { 
                currentState = States.Putdown;
            }
            else if (m_controller.wantsToGrab && m_controller.CheckGrab())
            {
                currentState = States.Grab;
            }
            else if (m_controller.wantsToActivatePrimaryAbility || m_controller.wantsToActivateSecondaryAbility)
            {
                m_pawn.ActivateAbilities(m_controller.wantsToActivatePrimaryAbility, m_controller.wantsToActivateSecondaryAbility);
            }
            else
            {
                // Safe positions and step surfaces are only updated on frames with no transition
                // or ability use.
                UpdateLastWalkPosition();
                m_pawn.CheckStepSurface();
            }
        }

        #endregion

        #region Jump

        /// <summary>
        /// Clamping and the slope limit are turned off so the jump can leave the ground; the slope
        /// limit is restored on exit.
        /// </summary>
        protected void Jump_EnterState()
        {
            m_controller.SetClamping(false);
            m_controller.SetSlopeLimit(false);
            m_controller.Jump();
        }

        protected void Jump_Update()
        {
            Vector3 horizontalMovement = Utils.ProjectVectorOnPlane(m_controller.up, m_controller.movement);
            // Movement is split into a part along the controller's up and a part in the plane; an
            // angle above 90° between the vertical part and up means the pawn is descending, and
            // landing is only checked then.
            Vector3 verticalMovement = m_controller.movement - horizontalMovement;

            // Going down...?
            if (Vector3.Angle(verticalMovement, m_controller.up) > 90f)
            {
                // Did we touch ground?
                if (m_controller.AcquiringGround())
                {
                    // On landing a walking pawn gets its walk velocity at once, so Walk starts
                    // without a stop.
                    if (m_controller.isWalking)
                    {
                        m_controller.movement = m_controller.LocalMovement() * m_controller.movementSpeed;
                        currentState = States.Walk;
                    }
                    else
                    {
                        currentState = States.Idle;
                    }
                    return;
                }
            }

            // Compute horizontal motion
            horizontalMovement = Vector3.MoveTowards(horizontalMovement, m_controller.LocalMovement() * m_controller.movementSpeed, m_pawn.jumpAcceleration * m_controller.deltaTime);

            // Compute vertical motion
            verticalMovement -= m_controller.up * m_pawn.gravity * 2f * m_controller.deltaTime;

            // Horizontal velocity eases toward the input velocity by at most jumpAcceleration ×
            // delta time per frame, while gravity acts at twice its value; with gravity 10 and a
            // delta time of 0.02 the vertical speed falls by 0.4 per frame.
            m_controller.movement = horizontalMovement + verticalMovement;
            CheckForDestructibles();

            // Start falling?
            if (Vector3.Angle(verticalMovement, m_controller.up) > 90f)
            {
                // Once the vertical part points down the jump becomes a Fall, with the y of
                // movement passed to Set as zero when it is still positive.
                if (m_controller.movement.y > 0.0f)
                    m_controller.movement.Set(m_controller.movement.x, 0.0f, m_controller.movement.z);

                currentState = States.Fall;
                return;
            }
        }

        protected void Jump_ExitState()
        {
            m_controller.SetSlopeLimit(true);
        }

        #endregion

        #region PartyJump

        protected void PartyJump_EnterState()
        {
            m_pawn.EnableCollider(false);
            m_controller.SetClamping(false);
            m_controller.SetSlopeLimit(false);
        }

        protected void PartyJump_Update()
        {
            if (m_isOffMeshLinkJumping)
            {
                m_pawn.externalVelocity -= m_controller.up * m_pawn.gravity *m_controller.deltaTime;
            }
        }

        protected void PartyJump_ExitState()
        {
            StopOffMeshLinkJump();
            m_controller.SetSlopeLimit(true);
            m_pawn.EnableCollider(true);
            m_pawn.externalVelocity = Vector3.zero;
            m_pawn.isPartyJumping = false;
            m_isOffMeshLinkJumping = false;
        }
        #endregion

        #region Fall

        protected void Fall_EnterState()
        {
            m_controller.SetClamping(false);
            m_controller.SetSlopeLimit(false);

            // Check if we're far off the ground, and play a fall animation if we are
            m_canPlayFallAnim = !Physics.Raycast(transform.position, Vector3.down, m_pawn.minFallDistance, m_controller.walkableLayer.value);

            // A fall that lasts past maxFalltime seconds is ended by Fall_Update with a respawn at
            // the last walk position.
            m_fallTimeout = UpdateManager.time + m_pawn.maxFalltime;
        }

        protected void Fall_Update()
        {
            // Did we touch ground?
            if (m_controller.AcquiringGround())
            {
                // Landing drops the vertical part of movement, keeping only the part in the ground
                // plane.
                m_controller.movement = Utils.ProjectVectorOnPlane(m_controller.up, m_controller.movement);
                currentState = m_controller.isWalking ? States.Walk : States.Idle;
            }
            // Did we time out?
            else if (UpdateManager.time > m_fallTimeout)
            {
                // Fall timeout: the pawn is moved back to the last position recorded by
                // UpdateLastWalkPosition.
                m_controller.TeleportToLastWalkPosition(ATPlayerController.TeleportReason.FallRespawn);
            }
            else
            {
                // Each frame subtracts gravity × delta time, capped at 25 units per step by
                // ClampMagnitude; the cap limits the per-frame change, not the total fall speed.
                m_controller.movement -= Vector3.ClampMagnitude(m_controller.up * m_pawn.gravity * m_controller.deltaTime, 25f);
                CheckForDestructibles();
            }
        }

        private void Fall_ExitState()
        { 
            m_canPlayFallAnim = false;
        }

        #endregion

        #region Slide

        protected void Slide_Update()
        {
            if (!m_controller.MaintainingGround())
            {
                currentState = States.Fall;
            }
            else if (!m_controller.IsSliding())
            {
                currentState = States.Idle;
            }
            else
            {
                // While sliding, gravity keeps adding downward velocity until the pawn leaves the
                // ground (Fall) or stops sliding (Idle).
                m_controller.movement -= m_controller.up * m_pawn.gravity * m_controller.deltaTime;
            }
        }

        #endregion

        #region Party Idle

        /// <summary>
        /// The agent is off while idling in a party; PartyIdle_Update turns it back on when it
        /// switches to PartyFollow.
        /// </summary>
        protected void PartyIdle_EnterState()
        {
            m_pawn.EnableNavMeshAgent(false);

            m_controller.DisableMoving();
        }

        /// <summary>
        /// Requires a party with a leader; the leader's movement is measured against the position
        /// stored when PartyFollow last reached its target.
        /// </summary>
        protected void PartyIdle_Update()
        {
            Vector3 leaderPosition = m_pawn.party.leader.position;
            Vector3 leaderDelta = m_lastLeaderPosition - leaderPosition;

            Vector3 partyTargetPosition = m_pawn.UpdateTargetPosition();
            float targetDeltaSqr = (partyTargetPosition - transform.position).sqrMagnitude;
            float leaderDeltaSqr = leaderDelta.sqrMagnitude;

            // Following resumes when the leader has moved more than about 0.63 units (squared 0.4)
            // or the target is more than 1 unit away (squared 1).
            if (leaderDeltaSqr > 0.4f || targetDeltaSqr > 1f)
            {
                currentState = States.PartyFollow;

                m_pawn.EnableNavMeshAgent(true);
            }
            else if (UpdateManager.time >= m_nextFidgetTime)
            {
                m_controller.Fidget();
                SetFidgetTime();
            }
        }

        protected void PartyIdle_ExitState()
        {
            m_controller.EnableMoving();
        }

        #endregion

        #region PartyFollow

        /// <summary>
        /// The agent is only enabled in exploration; elsewhere the pawn follows without it.
        /// </summary>
        protected void PartyFollow_EnterState()
        {
            m_controller.SetClamping(false);

            if (m_controller.IsInExploration())
            {
                m_pawn.EnableNavMeshAgent(true);
            }
        }

        /// <summary>
        /// Uses distance to the party target: beyond catchUpDistance it teleports, beyond 0.5 +
        /// StoppingDistance it paths there, otherwise it idles; with StoppingDistance 1 anything
        /// within 1.5 units counts as arrived.
        /// </summary>
        protected void PartyFollow_Update()
        {
            Vector3 partyTargetPosition = m_pawn.UpdateTargetPosition();
            Vector3 delta = partyTargetPosition - transform.position;
            float partyTargetDelta = delta.magnitude;

            // Check if we are too far from the target
            if (partyTargetDelta > m_pawn.catchUpDistance && m_pawn.party.leader.GetController().MaintainingGround())
            {
                // Teleporting only while the leader is on the ground keeps the target from being
                // taken in mid-air.
                m_pawn.Teleport(partyTargetPosition);
            }
            // Check if we are still far from the target
            else if (partyTargetDelta > .5f + m_pawn.StoppingDistance)
            {
                m_pawn.SetDestination(partyTargetPosition);
            }
            // We have reached the target
            else
            {
                // The leader position is stored on arrival so PartyIdle can tell whether the
                // leader has moved since.
                currentState = States.PartyIdle;

                // Update last known leader position
                m_lastLeaderPosition = m_pawn.party.leader.position;
            }

            m_pawn.CheckStepSurface();
        }

        protected void PartyFollow_ExitState()
        {
            m_controller.movement = Vector3.zero;
        }

        #endregion

        #region PartyWait

        /// <summary>
        /// Waiting pawns do not move with the leader; only PartyWait_Update may start movement,
        /// once leadership is granted.
        /// </summary>
        internal void PartyWait_EnterState()
        {
            // Disable pawn-leader follow logic
            m_controller.DisableMoving();
        }

        internal void PartyWait_Update()
        {
            // Until BecomeLeader sets this flag the pawn ignores all input and only fidgets.
            if (m_canBecomeLeader)
            {
                if (m_controller.wantsToJump && m_controller.MaintainingGround())
                {
                    currentState = States.Jump;
                }
                else if (m_controller.wantsToPickup && !m_controller.isCarrying)
                { 
                    currentState = States.Pickup;
                }
                else if (m_controller.wantsToPutdown && m_controller.isCarrying)
                { 
                    currentState = States.Putdown;
                }
                else if (m_controller.wantsToGrab && m_controller.CheckGrab())
                {
                    currentState = States.Grab;
                }
                else if (!m_controller.MaintainingGround())
                {
                    currentState = States.Fall;
                }
                else if (m_controller.isWalking)
                {
                    currentState = States.Walk;
                }
            }
            
            if (UpdateManager.time >= m_nextFidgetTime)
            {
                m_controller.Fidget();
                SetFidgetTime();
            }
        }

        internal void PartyWait_ExitState()
        {
            // Restore pawn-leader follow logic
            m_controller.EnableMoving();
        }

        #endregion

        #region SplitPartyIdle

        protected void SplitPartyIdle_EnterState()
        {
            SetFidgetTime();
        }

        /// <summary>
        /// A pawn split from the party does nothing but fidget until another state is set from
        /// outside.
        /// </summary>
        protected void SplitPartyIdle_Update()
        {
            if (UpdateManager.time >= m_nextFidgetTime)
            {
                m_controller.Fidget();
                SetFidgetTime();
            }
        }

        #endregion

        #region Death

        protected void Death_EnterState()
        {
            m_controller.Stop();
        }

        /// <summary>
        /// A dead pawn still falls until it reaches ground.
        /// </summary>
        protected void Death_Update()
        {
            // Apply gravity
            if (!m_controller.MaintainingGround())
                m_controller.movement -= m_controller.up * m_pawn.gravity * m_controller.deltaTime;
        }

        #endregion

        #region Sailing

        protected void Sailing_EnterState()
        {
            m_controller.SetClamping(false);
            m_controller.Stop();
            m_controller.DisableMoving();
        }

        /// <summary>
        /// Only the leader passes input to the boat; other members stay in Sailing without acting.
        /// </summary>
        protected void Sailing_Update()
        {
            // Pass input stuff to the pawn boat
            if (!m_pawn.IsLeader) return;

            // Boat movement stuff by forces
            m_pawn.SetBoatMovement(m_controller.GlobalMovement());
            // Shooting, loot catching and the navigation app are only handled while the pawn is
            // actually on a boat.
            if (m_pawn.IsOnABoat())
            {
                if(m_controller.wasAttackPressed && m_pawn.BoatCanShoot())
                {
                    m_pawn.BoatShoot();
                }

                if (m_controller.isBoatCatchPressed && m_pawn.BoatCanJakeCatchLoot())
                {
                    m_pawn.BoatJakeCatchLoot();
                }

                // A press toggles the navigation app: stopped when active, set up when not; while
                // active it is updated every frame.
                if(m_controller.wasBoatBMOAppPressed)
                {
                    if (m_controller.isBoatBMOAppActive)
                    {
                        m_pawn.StopBMONavigationApp();
                    }
                    else
                    {
                        m_pawn.SetupBMONavigationApp();
                    }
                }

                if(m_controller.isBoatBMOAppActive)
                {
                    m_pawn.UpdateBMONavigationApp();
                }
            }

        }

        protected void Sailing_ExitState()
        {
            m_controller.EnableMoving();
        }

        #endregion

        #region Disembark

        protected void Disembark_EnterState()
        {
        }

        /// <summary>
        /// Disembark lasts a single update and only routes the pawn to Idle or PartyIdle by
        /// leadership.
        /// </summary>
        protected void Disembark_Update()
        {
            if (m_pawn.IsLeader)
            {
                currentState = States.Idle;
            }
            else
            {
                currentState = States.PartyIdle;
            }
        }

        #endregion

        #region Pickup
        protected void Pickup_EnterState()
        {
            m_controller.Stop();
            m_controller.Pickup();
        }
        #endregion

        #region Putdown
        protected void Putdown_EnterState()
        {
            m_controller.Stop();
            m_controller.Putdown();
        }
        #endregion

        #region Grab
        protected void Grab_EnterState()
        {
            m_controller.Grab();
        }

        /// <summary>
        /// Movement is projected onto the pawn's forward axis so a grabbed object is only pushed or
        /// pulled along the facing, never sideways.
        /// </summary>
        protected void Grab_Update()
        {
            if(m_controller.isWalking)
            {
                Vector3 localMovement = m_controller.LocalMovement() * m_controller.movementSpeed;
                // For example input of (1, 0, 1) × speed with the pawn facing +z leaves only the z
                // part (0, 0, speed).
                Vector3 velocity = Vector3.Project(localMovement, m_pawn.transform.forward);
                m_controller.movement = velocity;

                m_game.tutorial.Trigger(Tutorial.Type.PushPull);
            }
            else
            {
                m_controller.Stop();
            }

            if (m_controller.wantsToRelease)
            {
                currentState = States.Idle;
            }
        }

        protected void Grab_ExitState()
        {
            m_controller.Release();
        }
        #endregion
        #region Cutscene

        private void Cutscene_EnterState()
        {
            m_pawn.EnableNavMeshAgent(false);
            m_pawn.EnableCollider(false);
            m_controller.SetClamping(false);
        }

        /// <summary>
        /// Only the collider is restored here; the agent and clamping are set again by whatever
        /// state follows.
        /// </summary>
        private void Cutscene_ExitState()
        {
            m_pawn.EnableCollider(true);
        }
        #endregion

        #region Teleport

        protected void Teleport_EnterState()
        {
            m_queueForLoad = true;
            m_justTeleported = true;
            m_pawn.GetController().Stop();
            m_pawn.EnableNavMeshAgent(false);
            // A level load must begin within 2.5 s of entering Teleport; after that the state
            // stops waiting for one.
            m_teleportLoadWaitTimeout = UpdateManager.time + 2.5f;
        }

        protected void Teleport_Update()
        {
            // First phase: wait until streaming starts loading or the timeout passes, whichever
            // comes first.
            if (m_queueForLoad)
            {
                // In case teleporting with start a level load, once the level begin loading, exit the teleport state
                if (!Singleton<StreamDirector>.Instance.IsLoading())
                {
                    // Check for an eventual time out
                    if (UpdateManager.time < m_teleportLoadWaitTimeout)
                        return;

                    // Timeout reached with no load started, so waiting ends; since nothing is
                    // loading, the state is chosen in this same update.
                    m_queueForLoad = false;
                }
                else
                {
                    // A load has begun, so the wait ends; the state change below then waits until
                    // the load finishes.
                    m_queueForLoad = false;
                }
            }
            // Wait until the teleport and eventual load is settled. Then quit teleport state and revert to idle
            if (m_justTeleported && !Singleton<StreamDirector>.Instance.IsLoading())
            {
                // After settling, a party member returns to Idle when leader or PartyFollow
                // otherwise, and a pawn outside the party to SplitPartyIdle.
                bool isInParty = SelveNexGame.ATInstance.party.Contains(m_pawn);

                if (isInParty) 
                {
                    currentState = m_pawn.IsLeader ? States.Idle : States.PartyFollow;
                }
                else 
                {
                    currentState = States.SplitPartyIdle;
                }

                m_justTeleported = false;
            }
        }

        #endregion

        #region Scooter

        /// <summary>
        /// Ends any off-mesh link crossing in progress and clears its turn-rate and velocity
        /// changes before scooter control begins.
        /// </summary>
        private void Scooter_EnterState()
        {
            m_pawn.FinishOffMeshLink(true);
            m_agent.angularSpeed = m_agentDefaultAngularSpeed;
            m_pawn.externalVelocity = Vector3.zero;
        }

        private void Scooter_Update()
        {
            // Only the Jake pawn steers a scooter; other player types stay in this state without
            // moving.
            if (m_pawn.playerType != ATPlayerPawn.PlayerType.Jake)
            {
                return;
            }
            ATInputManager inputManager = SelveNexGame.ATInstance.atInputManager;
            float forwardForce = inputManager.scooterForward;
            float backwardForce = inputManager.scooterBackward;

            // Scooter movement is only sent while the control state allows movement and no
            // teleport is running; abilities and safe-position recording run either way.
            if (m_controller.currentControlState.movementEnabled && !m_controller.isTeleporting)
            {
                m_pawn.SetScooterMovement(m_controller.GlobalMovement(),forwardForce, backwardForce);
            }

            if (m_controller.wantsToActivatePrimaryAbility || m_controller.wantsToActivateSecondaryAbility)
            {
                m_pawn.ActivateAbilities(m_controller.wantsToActivatePrimaryAbility, m_controller.wantsToActivateSecondaryAbility);
            }

            UpdateLastWalkPosition();
        }
        #endregion

        #region StretchMove

        /// <summary>
        /// Non-Jake pawns get a kinematic rigidbody during the stretch move, and it is made
        /// non-kinematic again on exit.
        /// </summary>
        private void StretchMove_EnterState()
        {
            m_controller.SetClamping(false);
            if (m_pawn.playerType != ATPlayerPawn.PlayerType.Jake)
            {
                m_pawn.Rigidbody.isKinematic = true;
            }
        }

        private void StretchMove_ExitState()
        {
            m_controller.SetClamping(true);
            if (m_pawn.playerType != ATPlayerPawn.PlayerType.Jake)
            {
                m_pawn.Rigidbody.isKinematic = false;
            }
        }
        #endregion

        #endregion
    }
}
