/*
 * Drives one party member's movement, animation and interactions in exploration, and hands the
 * character over to battle, training, interrogation, sidequest dialog, cutscene, scooter and boat
 * modes. The Enter/Start and Stop methods clear transient state such as carried pickups, grabs,
 * attacks and the scooter, then switch the pawn and player state machines. DoUpdate runs every
 * tick: movement, rotation and animation only in exploration mode, and the grab and pickup
 * approach lerps whenever they are active. Pickup, putdown and grab each push a control state that
 * blocks input, and a matching completion or cancel path must pop it. A four-slot ring of recent
 * safe ground positions feeds fade-out respawns after water, lava or falls.
 */
using UnityEngine.AI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;
namespace Sellaren.SelveNex
{
    /// <summary>
    /// Player controller with pickup, grab, attack, boat and respawn handling; the ATPlayerPawn,
    /// ATPawnStateMachine, ATPlayerStateMachine and NavMeshAgent it uses are fetched with
    /// GetComponent in Awake.
    /// </summary>
    [RequireComponent(typeof(PlayerPawn))]
    public class ATPlayerController : PlayerController
    {
        #region FIELDS
        /// <summary>
        /// Why a teleport is running; any value other than None stops new safe walk positions from
        /// being recorded until FadeTeleport finishes, and it picks which respawn sound plays
        /// before or after the fade.
        /// </summary>
        public enum TeleportReason
        {
            WaterRespawn,
            LavaRespawn,
            FallRespawn,
            Other,
            None
        }

        #region PUBLICS
        #endregion

        #region PRIVATES

        /// <summary>
        /// Gates the movement, rotation and animation work in DoUpdate; battle, interrogation,
        /// cutscene and non-leader sidequest entry clear it and StartExploration sets it again.
        /// </summary>
        private bool m_isInExplorationMode;
        private bool m_isScooter;

        /// <summary>
        /// Captured in Awake so StopAbility can restore it after StartStretchMove forces
        /// AlwaysAnimate.
        /// </summary>
        private AnimatorCullingMode m_defaultAnimatorCullingMode;

        // Animation
        int m_animIsWalkingID = Animator.StringToHash("IsWalking");
        /// <summary>
        /// Animator parameter hashes are computed once per instance so the per-frame
        /// SetBool/SetFloat calls avoid string lookups; the optional ones are checked with
        /// m_animatorParameters.HasParameter before use.
        /// </summary>
        int m_animWalkSpeedID = Animator.StringToHash("WalkSpeed");
        int m_animIsAttackingID = Animator.StringToHash("IsAttacking");
        int m_animIsJumpingID = Animator.StringToHash("IsJumping");
        int m_animIsFallingID = Animator.StringToHash("IsFalling");
        int m_animIsFallingAnimID = Animator.StringToHash("IsFallingAnim");
        int m_animFidgetingID = Animator.StringToHash("Fidgeting");
        int m_animRandomID = Animator.StringToHash("Random");
        int m_animPickupID = Animator.StringToHash("Pickup");
        int m_animPutdownID = Animator.StringToHash("Putdown");
        int m_animThrowID = Animator.StringToHash("Throw");
        int m_animPickupDestroyedID = Animator.StringToHash("PickupDestroyed");
        int m_animGrabID = Animator.StringToHash("Grab");
        int m_animAngleID = Animator.StringToHash("Angle");
        int m_animIsScooterID = Animator.StringToHash("IsScooter");
        int m_animOnBoatID = Animator.StringToHash("OnBoat");
        int m_animWheelDirectionID = Animator.StringToHash("WheelDirection");
        int m_animIsWeaponVisibleID = Animator.StringToHash("IsWeaponVisible");
        int m_animPlayerSpawnedID = Animator.StringToHash("PlayerSpawned");
        int m_animHideWeaponID = Animator.StringToHash("HideWeapon");
        int m_animStretchMoveID = Animator.StringToHash("StretchMove");
        int m_animIdleID = Animator.StringToHash("Idle");

        ATInputManager m_atInput;
        ATPlayerPawn m_atPlayerPawn;
        ATPawnStateMachine m_atStateMachine;
        ATPlayerStateMachine m_atPlayerStateMachine;
        NavMeshAgent m_agent;

        private bool m_isAttacking;
        [SerializeField, Tooltip("How long should the character have their weapon out for during exploration (only valid for Finn).")]
        private float m_weaponOutTime = 1.5f;
        /// <summary>
        /// Counts down in UpdateAnimations; set to m_weaponOutTime when an attack swing ends, and
        /// to -1 once the hide trigger fires so the countdown stops.
        /// </summary>
        private float m_weaponOutTimer;

        private bool m_isFidgeting;
        /// <summary>
        /// True only between OnTriggerPickup and a putdown, throw, delivery or forced stop; every
        /// one of those paths clears it again.
        /// </summary>
        internal bool isCarrying = false;
        private bool m_isGrabbing;
        private bool m_tryToGrab;
        private bool m_isInGrabPosition;
        private Vector3 m_startGrabPosition;
        private Vector3 m_destinationGrabPosition;
        [SerializeField]
        float m_grabLerpTime = 0.5f;
        /// <summary>
        /// Progress from 0 to 1 of the move into grab position; it advances by deltaTime divided by
        /// m_grabLerpTime, so the approach takes m_grabLerpTime seconds.
        /// </summary>
        float m_lerpFracToGrabPos = 0.0f;
        Quaternion m_startGrabRotation;
        Quaternion m_destGrabRotation;

        private bool m_tryToPickup;
        private bool m_isInPickupPosition;
        private bool m_isPuttingDown;
        private Vector3 m_startPickupPosition;
        private Vector3 m_destinationPickupPosition;
        /// <summary>
        /// Progress of the pickup approach; it advances by raw deltaTime, so the approach always
        /// takes about one second.
        /// </summary>
        float m_lerpFracToPickupPos = 0.0f;
        Quaternion m_startPickupRotation;
        Quaternion m_destPickupRotation;

        /// <summary>
        /// Anything other than None means a fade teleport is running, and SetLastWalkPosition
        /// ignores new positions so a respawn point is never recorded mid-respawn.
        /// </summary>
        TeleportReason m_teleportReason = TeleportReason.None;

        /// <summary>
        /// Holds the Destructible layer bit that CheckDestructible tests colliders against.
        /// </summary>
        int m_destructiblesMask;
        int m_destructibleLayerMask;

        internal bool isPuttingDown
        {
            get { return m_isPuttingDown; }
        }

        internal bool isTryingToPickup
        {
            get { return m_tryToPickup; }
        }

        /// <summary>
        /// Ring buffer of NumWalkPositions recent safe ground positions; m_lastWalkPositionIdx is
        /// the next slot to overwrite, which is also the oldest entry.
        /// </summary>
        private Vector3[] m_lastWalkPositions;
        private int m_lastWalkPositionIdx;
        private const int NumWalkPositions = 4;
        /// <summary>
        /// While set, DoUpdate skips UpdateRotation; the scooter and the grab set it, and
        /// StopScooter and Release clear it.
        /// </summary>
        private bool m_lockedRotation;

        /// <summary>
        /// Raised at the end of FadeTeleport, after the delayed fade or the instant snap, but not
        /// when the call is dropped because a teleport is already running.
        /// </summary>
        internal Action OnTeleportToLand;
        #endregion
        #endregion

        #region INPUT SYSTEM
        public bool wantsNextPartyMember
        {
            get { return m_input.nextWasPressed; }
        }
        public bool wantsPreviousPartyMember
        {
            get { return m_input.previousWasPressed; }
        }
        /// <summary>
        /// True only if the pickup button was pressed this frame and the pawn reports a pickup in
        /// reach.
        /// </summary>
        public bool wantsToPickup
        {
            get { return m_atInput.pickupWasPressed && m_atPlayerPawn.HasPickupAvailable(); }
        }
        /// <summary>
        /// Reads the same button as wantsToPickup but checks no availability, so it is true on
        /// every pickup press.
        /// </summary>
        public bool wantsToPutdown
        {
            get { return m_atInput.pickupWasPressed; }
        }
        public bool wantsToGrab
        {
            get { return m_atInput.grabWasPressed && m_atPlayerPawn.availableGrabs.Count > 0; }
        }
        /// <summary>
        /// True on every frame the grab button is not held, so it reports a release continuously
        /// rather than once.
        /// </summary>
        public bool wantsToRelease
        {
            get { return !m_atInput.grabPressed; }
        }
        public bool isBoatCatching;
        public bool wantsToActivatePrimaryAbility
        {
            get { return m_atInput.primaryAbilityWasPressed; }
        }
        public bool wantsToActivateSecondaryAbility
        {
            get { return m_atInput.secondaryAbilityWasPressed; }
        }
        public bool wasAttackPressed
        {
            get { return m_atInput.attackWasPressed; }
        }
        public bool isBoatCatchPressed
        {
            get { return m_atInput.secondaryAbilityPressed; }
        }
        public bool wasBoatBMOAppPressed
        {
            get { return m_atInput.bmoAppWasPressed; }
        }
        public bool isBoatBMOAppPressed
        {
            get { return m_atInput.bmoAppPressed; }
        }
        public bool wasBoatBMOAppReleased
        {
            get { return m_atInput.bmoAppWasReleased; }
        }
        public bool isBoatBMOAppActive
        {
            get { return m_atPlayerPawn.IsBMOAppActive(); }
        }
        #endregion
        #region PROPERTIES
        private bool m_isTurning;
        private bool m_isTeleporting;
        private bool m_isInitialCutscene;

        /// <summary>
        /// Speed used to scale animations and movement: the grab speed while attached to a grab,
        /// else the pawn's override speed when enabled, else its run speed.
        /// </summary>
        public override float movementSpeed
        {
            get
            {
                if (m_isGrabbing) return m_atPlayerPawn.grabMovementSpeed;

                return m_atPlayerPawn.overrideSpeed ? m_atPlayerPawn.overrideSpeedValue : m_playerPawn.runSpeed;
            }
        }
        public bool IsScooter
        {
            get { return m_isScooter; }
        }
        public bool IsAttacking
        {
            get { return m_isAttacking; }
        }
        /// <summary>
        /// Attacking requires no swing already running, solid ground, weapons allowed by the
        /// current control state, nothing carried, and no grab in progress or held.
        /// </summary>
        public bool CanAttack
        {
            get { return !m_isAttacking && MaintainingGround() && currentControlState.weaponsEnabled && !isCarrying && !m_tryToGrab; }
        }
        public bool isTurning
        {
            get { return m_isTurning; }
        }
        public bool isTeleporting
        {
            get { return m_isTeleporting; }
        }
        #endregion
        #region MONOBEHAVIOUR METHODS
        /// <summary>
        /// Caches sibling components and builds the walk position buffer; the animator's culling
        /// mode is saved before anything can change it.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            m_atPlayerPawn = GetComponent<ATPlayerPawn>();
            m_atStateMachine = GetComponent<ATPawnStateMachine>();
            m_atPlayerStateMachine = GetComponent<ATPlayerStateMachine>();
            m_agent = GetComponent<NavMeshAgent>();
            // LayerMask.NameToLayer gives a layer index, and shifting 1 by it gives the single bit
            // used in mask tests; index 9 would give 512.
            m_destructibleLayerMask = 1 << LayerMask.NameToLayer("Destructible");
            m_destructiblesMask = m_destructibleLayerMask;
            m_lastWalkPositions = new Vector3[NumWalkPositions];
            m_isTurning = false;
            m_defaultAnimatorCullingMode = m_animator.cullingMode;
        }
        /// <summary>
        /// Seeds every walk slot with the spawn position, so a respawn before any safe step is
        /// recorded returns the player to where it started.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            m_atInput = SelveNexGame.ATInstance.atInputManager;
            m_isInExplorationMode = true;
            StartLastWalkPositions(transform.position);
        }
        #endregion
        #region METHODS
        /// <summary>
        /// Returns the pawn state machine to exploration, cancels any attack and syncs the
        /// animator's weapon-visible flag with whether the weapon object is active.
        /// </summary>
        public void StartExploration()
        {
            m_atStateMachine.StartExplorationState();
            m_isInExplorationMode = true;
            EndAttack();
            if (HasWeapon() && m_animatorParameters.HasParameter(m_animIsWeaponVisibleID))
            {
                GameObject w = GetWeapon();
                bool visible = w.activeSelf;
                m_animator.SetBool(m_animIsWeaponVisibleID, visible);
            }
        }
        /// <summary>
        /// Clears exploration-only state before a battle starts: the scooter stops without
        /// animation, the torch stops, any carried item is dropped at once, and boat catching and
        /// grabs are cancelled.
        /// </summary>
        public void PreStartBattle()
        {
            // Stop scooter reset without animations
            if (m_isScooter)
            {
                m_atPlayerPawn.StopScooter(true);
            }

            // Temporarily stop BMO's torch
            m_atPlayerPawn.StopBMOTorch();

            if (m_atPlayerPawn.playerType == ATPlayerPawn.PlayerType.Marceline)
            {
                m_atPlayerPawn.ResetMarcelineInvisibility();
            }

            // force pickup stop
            if (isCarrying)
            {
                isCarrying = false;
                m_isPuttingDown = false;
                m_tryToPickup = false;
                InstantPutdownOnFloor();
            }

            isBoatCatching = false;

            // Putting the state machine back to Idle is the only reset of a grab here; the grab
            // flags themselves are not cleared.
            if (m_tryToGrab)
            {
                m_stateMachine.currentState = ATPlayerStateMachine.States.Idle;
            }

            // Stop runs before exploration mode is cleared, because once the flag is false
            // DoUpdate no longer runs base movement to settle the stop.
            Stop();
            m_isInExplorationMode = false;
            EndAttack();
        }
        public void StartBattle()
        {
            EnableWeapon(true);
            m_atStateMachine.StartBattleState();
        }
        /// <summary>
        /// Reads the pawn state machine's current state; with no state machine or no state yet it
        /// reports false rather than throwing.
        /// </summary>
        public bool IsInBattle()
        {
            if (m_atStateMachine == null || m_atStateMachine.currentState == null)
            {
                return false;
            }
            return (InGameState)m_atStateMachine.currentState == InGameState.Battle;
        }
        public bool IsInExploration()
        {
            return m_isInExplorationMode;
        }
        /// <summary>
        /// Prepares for training like battle, and also cancels a pickup or putdown still in its
        /// approach or animation, which PreStartBattle leaves in the player state machine.
        /// </summary>
        public void PreStartTraining()
        {
            // Captured before PreStartBattle, because that call clears all three flags when an
            // item is carried.
            bool wasTryingToPickup = m_tryToPickup;
            bool wasPuttingDown = m_isPuttingDown;
            bool wasCarrying = isCarrying;

            PreStartBattle();

            // if was picking stuff up, stop and cancel
            if (wasTryingToPickup || (ATPlayerStateMachine.States)m_stateMachine.currentState == ATPlayerStateMachine.States.Pickup || wasPuttingDown || (ATPlayerStateMachine.States)m_stateMachine.currentState == ATPlayerStateMachine.States.Putdown)
            {
                // When an item was carried, PreStartBattle has already dropped it; only a pickup
                // or putdown that had not reached the carrying stage is dropped here.
                if (!wasCarrying)
                {
                    m_isPuttingDown = false;
                    m_tryToPickup = false;
                    InstantPutdownOnFloor();
                }

                ATPlayerStateMachine atStateMachine = m_stateMachine as ATPlayerStateMachine;
                if (atStateMachine != null)
                {
                    atStateMachine.StartTrainingWhilePickingUp();
                }
                else
                {
                    Debug.LogWarning("ATPlayerController.PreStartTraining: m_stateMachine is not of type ATPlayerStateMachine.");
                }
                // Balances the control state pushed by Pickup or Putdown, whose completion
                // callbacks will not run after this cancel.
                PopControlState();
            }
        }
        public void StartTraining()
        {
            EnableWeapon(false);
            m_atStateMachine.StartTrainingState();
        }
        /// <summary>
        /// Clears scooter, torch, carried item and weapon, then switches both state machines before
        /// stopping movement and leaving exploration mode.
        /// </summary>
        public void StartInterrogation()
        {
            // Stop scooter.
            if (m_isScooter)
            {
                m_atPlayerPawn.StopScooter(true);
            }

            // Temporarily stop BMO's torch.
            m_atPlayerPawn.StopBMOTorch();

            ForceStopPickup(true);
            EnableWeapon(false);
            m_atStateMachine.StartInterrogationState();
            m_atPlayerStateMachine.StartInterrogation();
            Stop();
            m_isInExplorationMode = false;
            EndAttack();
        }
        internal void StopInterrogation()
        {
            StartExploration();
            m_atPlayerStateMachine.StopInterrogation(m_atPlayerPawn.IsLeader);
        }
        /// <summary>
        /// The leader keeps exploration mode and can keep moving; the other party members leave it
        /// and stop.
        /// </summary>
        public void PreStartSidequestDialog(bool isLeader)
        {
            // Stop scooter.
            if (m_isScooter)
            {
                m_atPlayerPawn.StopScooter(true);
            }

            // Temporarily stop BMO's torch.
            m_atPlayerPawn.StopBMOTorch();

            EnableWeapon(false);
            EndAttack();

            if (!isLeader)
            {
                m_isInExplorationMode = false;
                Stop();
            }
        }
        /// <summary>
        /// Non-leaders get one animation refresh after stopping, since DoUpdate no longer updates
        /// animations outside exploration mode.
        /// </summary>
        public void StartSidequestDialog(bool isLeader)
        {
            if (!isLeader)
            {
                Stop();
                UpdateAnimations();
            }
        }
        public void StopSidequestDialog(bool isLeader)
        {
            m_atPlayerStateMachine.StopSidequestDialog(isLeader);
        }
        /// <summary>
        /// Strips the character down for a cutscene: the carried item is dropped at the leader's
        /// last position, prop and weapon are hidden, and the animator is disabled until
        /// StopCutscene.
        /// </summary>
        public void StartCutscene()
        {
            // Stop scooter
            if (m_isScooter)
            {
                m_atPlayerPawn.StopScooter(true);
            }

            // Temporarily stop BMO's torch.
            m_atPlayerPawn.StopBMOTorch();

            if (m_atPlayerPawn.IsLeader && InGameUI.HasInstance)
            {
                InGameUI.Instance.OnCutsceneStarted(false);
            }

            // force pickup stop
            ForceStopPickup(true);
            m_atPlayerStateMachine.StartCutscene();
            EnableProp(false);
            EnableWeapon(false);
            EndAttack();
            // Animator is switched off while the cutscene controls the character; StopCutscene
            // switches it back on.
            m_animator.enabled = false;
            Stop();
        }
        /// <summary>
        /// Hands back to the player state machine with the leader flag and whether this is the
        /// initial cutscene, then restores the prop and animator; the weapon is not re-enabled
        /// here.
        /// </summary>
        public void StopCutscene()
        {
            m_atPlayerStateMachine.StopCutscene(m_atPlayerPawn.IsLeader, m_isInitialCutscene);
            EnableProp(true);
            m_animator.enabled = true;
            if (m_atPlayerPawn.IsLeader)
            {
                InGameUI.Instance.OnCutsceneStopped();
            }
            if (m_atPlayerPawn.playerType == ATPlayerPawn.PlayerType.Marceline)
            {
                m_atPlayerPawn.ResetMarcelineInvisibility();
            }
        }
        /// <summary>
        /// Pauses the boat and pushes an input-blocking control state; StopInitialCutscene resumes
        /// the boat and pops that same state, so the two must be called as a pair.
        /// </summary>
        public void StartInitialCutscene()
        {
            m_isInitialCutscene = true;
            SelveNexGame.ATInstance.boat.Pause();
            PushControlState(new ControlState(false, false, false));
        }
        public void StopInitialCutscene()
        {
            m_isInitialCutscene = false;
            SelveNexGame.ATInstance.boat.Resume();
            PopControlState();
        }
        /// <summary>
        /// Each disable pushes a control state and each enable pops one, so calls must be balanced
        /// or the stack drifts.
        /// </summary>
        public void SetControlsEnabled(bool enabled)
        {
            if (enabled)
            {
                PopControlState();
            }
            else
            {
                PushControlState(new PlayerController.ControlState(false, false, false));
            }
        }
        /// <summary>
        /// Does nothing while the pawn is standing ground; otherwise it stops movement, switches
        /// the state machine and drops any carried item.
        /// </summary>
        public void StartScooter()
        {
            if (m_atPlayerPawn.isStandingGround)
            {
                return;
            }

            m_isScooter = true;
            Stop();
            m_atPlayerStateMachine.StartScooter();

            if (isCarrying)
            {
                ForceStopPickup(true);
            }

            if (m_animator != null)
            {
                m_animator.SetBool(m_animIsScooterID, true);
            }

            // Rotation is locked so DoUpdate leaves facing to the scooter; StopScooter unlocks it.
            m_lockedRotation = true;
        }
        public void StopScooter()
        {
            m_isScooter = false;
            m_atPlayerStateMachine.StopAbility();
            if (m_animator != null)
            {
                m_animator.SetBool(m_animIsScooterID, false);
            }
            m_lockedRotation = false;
        }
        /// <summary>
        /// Stops this character and lets the party handle the stand-ground order with this pawn as
        /// the one holding position.
        /// </summary>
        internal void StandGround()
        {
            Stop();
            m_atPlayerPawn.party.StandGround(m_atPlayerPawn);
        }
        private void EnableProp(bool enabled)
        {
            if (m_atPlayerPawn.propTransform != null)
            {
                m_atPlayerPawn.propTransform.gameObject.SetActive(enabled);
            }
        }
        private void EnableWeapon(bool enabled)
        {
            if (HasWeapon())
            {
                GetWeapon().SetActive(enabled);
            }
        }

        /// <summary>
        /// Per-tick update. Movement, animation and rotation run only in exploration mode, while
        /// the grab and pickup approaches run in any mode so they can finish after a mode change.
        /// </summary>
        public override void DoUpdate()
        {
            if (m_isInExplorationMode)
            {
                if (m_atPlayerPawn.IsOnABoat())
                {
                    UpdateBoatAnimations();
                }
                else
                {
                    m_atPlayerPawn.UpdateAbilities();
                }

                // Base movement is skipped while a turning motion is playing; OnAnimatorMove
                // drives the transform then.
                if (!m_isTurning)
                {
                    base.DoUpdate();
                }

                UpdateAnimations();

                if (!m_lockedRotation)
                {
                    UpdateRotation();
                }
            }

            // Both approaches move the transform directly, which is why each one pushes a control
            // state that blocks normal input.
            if (m_tryToGrab)
            {
                UpdateGrab();
            }

            if (m_tryToPickup)
            {
                UpdatePickup();
            }
        }
        /// <summary>
        /// Two phases. Before m_isGrabbing, the player is lerped into position in front of the grab
        /// anchor; once there, the grab is attached and the player's movement drives the grabbed
        /// object each tick.
        /// </summary>
        private void UpdateGrab()
        {
            if (m_isGrabbing)
            {
                // UpdatePosition returning false means the object could not follow the movement,
                // so the player is stopped and the drag sound cut.
                if (m_atPlayerPawn.currentGrab.UpdatePosition(movement, transform.position))
                {
                    if (m_atInput.move != Vector2.zero)
                    {
                        m_atPlayerPawn.currentGrab.PlayMoveSound();
                    }
                    else
                    {
                        m_atPlayerPawn.currentGrab.StopMoveSound();
                    }
                }
                else
                {
                    Stop();
                    m_atPlayerPawn.currentGrab.StopMoveSound();
                }
            }
            else
            {
                // With m_grabLerpTime 0.5 and a 1/60 s frame, each tick adds about 0.033, so the
                // fraction reaches 1 after about 30 frames.
                m_lerpFracToGrabPos += UpdateManager.deltaTime * (1f / m_grabLerpTime);

                if (m_lerpFracToGrabPos < 1.0f)
                {
                    m_atPlayerPawn.transform.position = Vector3.Lerp(m_startGrabPosition, m_destinationGrabPosition, m_lerpFracToGrabPos);
                    m_atPlayerPawn.transform.rotation = Quaternion.Lerp(m_startGrabRotation, m_destGrabRotation, m_lerpFracToGrabPos);
                }
                else
                {
                    m_atPlayerPawn.transform.position = m_destinationGrabPosition;
                    m_atPlayerPawn.transform.rotation = m_destGrabRotation;
                    // The push from Grab is popped here, once the player is in place; Release pops
                    // it itself only if the grab never got this far.
                    m_isGrabbing = true;
                    PopControlState();
                    m_atPlayerPawn.currentGrab.DoGrab(m_atPlayerPawn);
                }
            }
        }
        private void UpdatePickup()
        {
            // Raw deltaTime means the fraction reaches 1 after one second, whatever the distance
            // to the pickup.
            m_lerpFracToPickupPos += (UpdateManager.deltaTime);

            if (m_lerpFracToPickupPos < 1.0f)
            {
                m_atPlayerPawn.transform.position = Vector3.Lerp(m_startPickupPosition, m_destinationPickupPosition, m_lerpFracToPickupPos);
                m_atPlayerPawn.transform.rotation = Quaternion.Lerp(m_startPickupRotation, m_destPickupRotation, m_lerpFracToPickupPos);
            }
            else
            {
                // Holds the player at the target once the fraction reaches 1. The approach is
                // finished only when m_tryToPickup is cleared by OnTriggerPickup.
                m_atPlayerPawn.transform.position = m_destinationPickupPosition;
                m_atPlayerPawn.transform.rotation = m_destPickupRotation;
            }
        }

        /// <summary>
        /// Only Finn's animator gets a wheel direction, fed from the x of the world-space movement.
        /// </summary>
        private void UpdateBoatAnimations()
        {
            if (m_animator == null)
            {
                return;
            }

            if (m_atPlayerPawn.playerType == ATPlayerPawn.PlayerType.Finn)
            {
                m_animator.SetFloat(m_animWheelDirectionID, GlobalMovement().x);
            }
        }

        /// <summary>
        /// Boarding destroys any carried item next to the last safe walk position and switches the
        /// animator to its boat pose; with no animator the whole method, including the pickup
        /// handling, is skipped.
        /// </summary>
        public void EnterBoat()
        {
            if (m_animator == null)
            {
                return;
            }

            // Destroy the pick up.
            if (isCarrying)
            {
                isCarrying = false;
                m_isPuttingDown = false;
                m_tryToPickup = false;
                m_atPlayerPawn.currentPickup.FinishPutdown(m_atPlayerPawn, GetLastWalkPosition());
                m_animator.SetTrigger(m_animPickupDestroyedID);
            }

            m_animator.SetBool(m_animOnBoatID, true);
        }

        /// <summary>
        /// Clears the boat pose; Finn also has the wheel zeroed and is cut straight to idle with a
        /// zero-length cross-fade.
        /// </summary>
        public void ExitBoat()
        {
            if (m_animator == null)
            {
                return;
            }

            m_animator.SetBool(m_animOnBoatID, false);

            if (m_atPlayerPawn.playerType == ATPlayerPawn.PlayerType.Finn)
            {
                m_animator.SetFloat(m_animWheelDirectionID, 0.0f);
                m_animator.CrossFade(m_animIdleID, 0.0f);
            }

            // Resets the walk buffer to the landing spot so a later respawn does not return the
            // player to positions recorded before boarding.
            StartLastWalkPositions(transform.position);
        }

        /// <summary>
        /// Trigger contacts damage destructibles only while an attack is active.
        /// </summary>
        void OnTriggerEnter(Collider collider)
        {
            if (!m_isAttacking)
                return;

            CheckDestructible(collider);
        }

        /// <summary>
        /// Solid collisions damage destructibles only while the player is pushing a move input and
        /// is jumping or falling, so landing on or jumping into one breaks it.
        /// </summary>
        void OnCollisionEnter(Collision other)
        {

            if (m_atInput == null || m_atInput.move == Vector2.zero)
            {
                return;
            }

            ATPlayerStateMachine.States state = (ATPlayerStateMachine.States)m_atPlayerStateMachine.currentState;
            if (state == ATPlayerStateMachine.States.Jump || state == ATPlayerStateMachine.States.Fall)
            {
                CheckDestructible(other.collider);
            }
        }

        /// <summary>
        /// Applies a fixed 100 damage to colliders on the Destructible layer that carry an
        /// IDestructible component; other colliders are ignored.
        /// </summary>
        public void CheckDestructible(Collider collider)
        {
            // A collider on layer 9 gives 512, which is nonzero after the AND only if bit 9 is set
            // in m_destructiblesMask.
            int layerMask = 1 << collider.gameObject.layer;
            if ((layerMask & m_destructiblesMask) != 0)
            {
                IDestructible destructible = collider.GetComponent<IDestructible>();
                if (destructible != null)
                {
                    destructible.Hurt(100.0f, false, this.gameObject);
                }
            }
        }

        /// <summary>
        /// Marks the attack as active for trigger damage and starts the attack animation; EndAttack
        /// clears both.
        /// </summary>
        internal void TriggerAttackAnimation()
        {
            m_isAttacking = true;
            m_animator.SetBool(m_animIsAttackingID, true);
        }
        /// <summary>
        /// The int flag switches the attack collider on for 1 and off for any other value. On 0, a
        /// character whose animator has a HideWeapon trigger also restarts the weapon-out countdown
        /// and cancels any pending hide.
        /// </summary>
        void TriggerAttack(int enabled)
        {
            m_atPlayerPawn.attackCollider.SetActive(enabled == 1);

            if (enabled == 0 && m_animatorParameters.HasParameter(m_animHideWeaponID))
            {
                m_animator.ResetTrigger(m_animHideWeaponID);
                m_weaponOutTimer = m_weaponOutTime;
            }
        }
        /// <summary>
        /// Attack without an animation: the collider is enabled at once, a pooled effect is played
        /// at the player's position and facing, and a coroutine ends the attack after half a
        /// second.
        /// </summary>
        internal void TriggerBMOAttack()
        {
            m_isAttacking = true;
            m_atPlayerPawn.attackCollider.SetActive(true);
            int vfxType = 58;
            var attackVFX = Singleton<VFXPool>.Instance.GetFromPool(vfxType, transform.position) as ATVFXObject;
            attackVFX.PlayVFX(vfxType);
            attackVFX.transform.rotation = transform.rotation;
            // StopBMOAttack clears the collider and the attack flag after 0.5 seconds.
            StartCoroutine(StopBMOAttack());
        }

        internal IEnumerator StopBMOAttack()
        {
            yield return new WaitForSeconds(0.5f);
            m_atPlayerPawn.attackCollider.SetActive(false);
            m_isAttacking = false;
        }

        /// <summary>
        /// Clears the attack flag and the animator bool together; the mode-change methods call it
        /// so no attack stays active across a switch.
        /// </summary>
        void EndAttack()
        {
            m_isAttacking = false;
            m_animator.SetBool(m_animIsAttackingID, false);
        }

        /// <summary>
        /// The int flag shows the weapon object for 1 and hides it otherwise, mirroring that into
        /// IsWeaponVisible when the animator has it.
        /// </summary>
        void SetWeaponActive(int active)
        {
            if (!HasWeapon())
            {
                return;
            }
            GameObject w = GetWeapon();
            w.SetActive(active == 1);
            if (m_animatorParameters.HasParameter(m_animIsWeaponVisibleID))
            {
                m_animator.SetBool(m_animIsWeaponVisibleID, active == 1);
            }
        }

        /// <summary>
        /// Fires the hide animation only when the weapon is currently shown.
        /// </summary>
        void SetHideWeaponTrigger()
        {
            if (!GetWeapon().activeSelf)
            {
                return;
            }
            m_animator.SetTrigger(m_animHideWeaponID);
            // A negative value stops the countdown in UpdateAnimations from firing the trigger
            // again.
            m_weaponOutTimer = -1.0f;
        }

        /// <summary>
        /// Raises the fidget flag for the next UpdateAnimations only; that method writes it to the
        /// animator and then clears it.
        /// </summary>
        internal void Fidget()
        {
            m_isFidgeting = true;
        }

        /// <summary>
        /// Starts picking up the closest pickup: input is blocked, the animation starts, and
        /// UpdatePickup walks the player to a point in front of the item while turning to face it.
        /// </summary>
        internal void Pickup()
        {
            if (isCarrying || m_tryToPickup)
                return;

            if (m_animatorParameters.HasParameter(m_animHideWeaponID))
            {
                SetHideWeaponTrigger();
            }
            // closestPickup is copied into currentPickup, which the completion, putdown and cancel
            // paths then use.
            m_atPlayerPawn.currentPickup = m_atPlayerPawn.closestPickup;
            m_atPlayerPawn.currentPickup.BeginPickup(m_atPlayerPawn);
            m_animator.SetTrigger(m_animPickupID);
            m_tryToPickup = true;
            // Paired with the PopControlState in OnTriggerPickup and PreStartTraining.
            PushControlState(new ControlState(false, false, false));

            m_lerpFracToPickupPos = 0.0f;
            Transform pickupTransform = m_atPlayerPawn.currentPickup.transform;

            m_startPickupPosition = m_atPlayerPawn.transform.position;
            m_destinationPickupPosition = pickupTransform.position;
            // Destination height is flattened to the player's own height so the approach stays
            // level.
            m_destinationPickupPosition.y = m_atPlayerPawn.transform.position.y;

            Vector3 pickupDistance = m_destinationPickupPosition - m_startPickupPosition;
            float pickupMagnitude = pickupDistance.magnitude;
            Vector3 pickupDirection = pickupDistance / pickupMagnitude;

            m_startPickupRotation = m_atPlayerPawn.transform.rotation;
            Vector3 playerLookRotation = m_destinationPickupPosition - m_startPickupPosition;
            m_destPickupRotation = Quaternion.LookRotation(playerLookRotation);

            // Moves the target one unit back toward the player: from (0,0,0) to an item at
            // (3,5,4), the flattened target (3,0,4) is 5 away, the direction is (0.6,0,0.8), and
            // the final target is (2.4,0,3.2).
            m_destinationPickupPosition -= pickupDirection;

            SelveNexGame.ATInstance.tutorial.Trigger(Tutorial.Type.Interact);
        }

        /// <summary>
        /// Starts a putdown or throw only when an item is carried, no pickup is in progress and no
        /// putdown is already running; otherwise it does nothing.
        /// </summary>
        internal void Putdown()
        {
            if (!m_tryToPickup && isCarrying && !m_isPuttingDown)
            {
                // BMO always puts the item down; the other characters throw it when the item
                // allows it.
                bool throwIt = m_atPlayerPawn.playerType != ATPlayerPawn.PlayerType.BMO && m_atPlayerPawn.currentPickup.CanBeThrown;
                m_animator.SetTrigger(throwIt ? m_animThrowID : m_animPutdownID);
                m_isPuttingDown = true;
                PushControlState(new ControlState(false, false, false));
            }
        }

        /// <summary>
        /// True only if a grab is registered, the closest valid one exists and that grab accepts
        /// the player's transform.
        /// </summary>
        internal bool CheckGrab()
        {
            List<Grab> availableGrabs = m_atPlayerPawn.availableGrabs;
            if (availableGrabs.Count == 0) return false;

            Grab closestGrab = ClosestGrab();

            return closestGrab != null ? closestGrab.CanGrab(transform) : false;
        }

        /// <summary>
        /// Finds the nearest registered grab to the pawn and prunes entries that are null or
        /// inactive in the hierarchy; returns null if none remain.
        /// </summary>
        private Grab ClosestGrab()
        {
            List<Grab> availableGrabs = m_atPlayerPawn.availableGrabs;
            float closestGrabDistance = float.MaxValue;
            Grab closestGrab = null;

            Vector3 grabPosition = m_atPlayerPawn.transform.position;

            // Check for destroyed grab objects
            for (int i = availableGrabs.Count - 1; i >= 0; i--)
            {
                Grab grab = availableGrabs[i];
                if (grab == null || grab.gameObject == null || !grab.gameObject.activeInHierarchy)
                {
                    Debug.LogWarning("Remove unreachable grab object");
                    // The loop runs from the end, so removing an entry does not shift the entries
                    // not yet visited.
                    availableGrabs.Remove(grab);
                    continue;
                }
                // Squared distance keeps the same ordering as true distance without a square root.
                float distance = (grab.transform.position - grabPosition).sqrMagnitude;
                if (distance < closestGrabDistance)
                {
                    closestGrabDistance = distance;
                    closestGrab = grab;
                }
            }

            return closestGrab;
        }

        /// <summary>
        /// Starts a grab of the closest grab object, locking input and rotation; UpdateGrab then
        /// moves the player into place before the grab is attached.
        /// </summary>
        internal void Grab()
        {
            Grab closestGrab = ClosestGrab();

            if (closestGrab == null)
                return;

            if (m_animatorParameters.HasParameter(m_animHideWeaponID))
            {
                SetHideWeaponTrigger();
            }
            PushControlState(new ControlState(false, false, false));

            m_atPlayerPawn.currentGrab = closestGrab;

            m_animator.SetBool(m_animGrabID, true);
            m_tryToGrab = true;

            m_lerpFracToGrabPos = 0.0f;

            Vector3 playerPos = m_atPlayerPawn.transform.position;
            Transform anchor = m_atPlayerPawn.currentGrab.GetAnchor(playerPos);
            float anchorOffset = m_atPlayerPawn.currentGrab.GetOffsetFromAnchor(m_atPlayerPawn.playerType);

            m_startGrabPosition = playerPos;
            // The target sits anchorOffset along the anchor's forward, at the player's current
            // height.
            m_destinationGrabPosition = anchor.position + anchor.forward * anchorOffset;
            m_destinationGrabPosition.y = playerPos.y;

            m_startGrabRotation = m_atPlayerPawn.transform.rotation;
            // Facing along -anchor.forward turns the player toward the anchor.
            m_destGrabRotation = Quaternion.LookRotation(-anchor.forward);

            m_lockedRotation = true;
        }

        /// <summary>
        /// Ends a grab in either phase and detaches the object.
        /// </summary>
        internal void Release()
        {
            m_animator.SetBool(m_animGrabID, false);
            m_lockedRotation = false;
            // During the approach the pushed control state is still on the stack and is popped
            // here; once grabbing, UpdateGrab has already popped it.
            if (!m_isGrabbing)
            {
                PopControlState();
            }
            else
            {
                m_isGrabbing = false;
            }

            m_tryToGrab = false;
            m_atPlayerPawn.currentGrab.DoRelease();
        }

        /// <summary>
        /// Completes the pickup: the item is attached, carrying starts, UpdatePickup stops, and the
        /// control state pushed by Pickup is popped.
        /// </summary>
        void OnTriggerPickup()
        {
            m_atPlayerPawn.currentPickup.DoPickup(m_atPlayerPawn);
            isCarrying = true;
            m_tryToPickup = false;
            PopControlState();
        }

        /// <summary>
        /// Drops the item where it is and pops the control state pushed by Putdown.
        /// </summary>
        void OnTriggerPutdown()
        {
            InstantPutdown();
            PopControlState();
        }

        /// <summary>
        /// Drops a carried item at once onto the ground under it, with no animation.
        /// </summary>
        internal void InstantPutdownOnFloor()
        {
            if (m_atPlayerPawn.currentPickup != null)
            {
                Vector3 pickupPosition = m_atPlayerPawn.currentPickup.transform.position;
                Vector3 destination = pickupPosition;
                // The ray starts at whichever is higher, the item or the player, so an item held
                // below the player's feet still finds the floor under it.
                destination.y = Mathf.Max(pickupPosition.y, transform.position.y);

                RaycastHit hitInfo;
                bool hit = Physics.Raycast(destination, Vector3.down, out hitInfo, 5.0f, 1 << LayerMask.NameToLayer("Default"));
                if (hit)
                {
                    NavMeshHit navMeshHitInfo;
                    // The surface hit is snapped to the nearest navmesh point within 1 unit;
                    // without one the raw hit point is used, and with no hit within 5 units the
                    // item stays where it is.
                    bool hitNavMesh = NavMesh.SamplePosition(hitInfo.point, out navMeshHitInfo, 1.0f, 1 << LayerMask.NameToLayer("Default"));
                    if (hitNavMesh)
                    {
                        InstantPutdown(navMeshHitInfo.position);
                    }
                    else
                    {
                        InstantPutdown(hitInfo.point);
                    }
                }
                else
                {
                    InstantPutdown(pickupPosition);
                }
                // The pickup-destroyed trigger is set only when there was an item to drop.
                m_animator.SetTrigger(m_animPickupDestroyedID);
            }
        }
        private void InstantPutdown()
        {
            InstantPutdown(m_atPlayerPawn.currentPickup.transform.position);
        }

        /// <summary>
        /// Puts the current item down at the given position and clears the carried item and flags.
        /// </summary>
        private void InstantPutdown(Vector3 position)
        {
            m_atPlayerPawn.currentPickup.DoPutdown(m_atPlayerPawn, position);
            isCarrying = false;
            m_isPuttingDown = false;
            m_atPlayerPawn.currentPickup = null;
        }

        /// <summary>
        /// Releases the item as a throw, clears carry state and pops the control state pushed by
        /// Putdown.
        /// </summary>
        void OnThrow()
        {
            m_atPlayerPawn.currentPickup.TryToThrow(m_atPlayerPawn);
            isCarrying = false;
            m_isPuttingDown = false;
            m_atPlayerPawn.currentPickup = null;
            PopControlState();
        }

        void BackToIdle()
        {
            // Needed for Finn to return to idle state after locking onto an enemy.
            m_atPlayerStateMachine.ReturnToIdle(m_atPlayerPawn.IsLeader);
        }

        /// <summary>
        /// Unregisters and disables the carried item. Items marked destroyOnDelivery are destroyed
        /// at once; others go through a normal putdown, which starts only if the carry and putdown
        /// flags allow it.
        /// </summary>
        internal void PickupDelivered(bool disablePickupAbility = false)
        {
            if (m_atPlayerPawn.currentPickup != null)
            {
                m_atPlayerPawn.UnregisterPickup(m_atPlayerPawn.currentPickup);
                m_atPlayerPawn.currentPickup.DisablePickupObject();

                if (m_atPlayerPawn.currentPickup.destroyOnDelivery)
                {
                    isCarrying = false;
                    m_isPuttingDown = false;
                    m_atPlayerPawn.currentPickup.Destroy();
                    m_atPlayerPawn.currentPickup = null;
                    m_animator.SetTrigger(m_animPickupDestroyedID);
                }
                else
                {
                    // Putdown pushes its own control state, which the later putdown or throw
                    // callback pops.
                    Putdown();
                }
            }
            else
            {
                isCarrying = false;
                m_isPuttingDown = false;
            }
        }

        /// <summary>
        /// Cancels any pickup or carried item at once, placing it next to the party leader's last
        /// walk position when asked and a leader exists, otherwise at the world origin.
        /// </summary>
        internal void ForceStopPickup(bool withPlayerPos = false)
        {
            if (m_atPlayerPawn.currentPickup != null)
            {
                isCarrying = false;
                m_isPuttingDown = false;
                m_tryToPickup = false;
                // The leader's position is used, not this character's, so party members' items end
                // up near where the player is.
                Vector3 lastPosition = Vector3.zero;
                SelveNexGame selveNexInstance = SelveNexGame.ATInstance;
                if (withPlayerPos && selveNexInstance.partySpawned && selveNexInstance.party.leader != null)
                {
                    lastPosition = selveNexInstance.party.leader.GetATController().GetLastWalkPosition();
                }
                m_atPlayerPawn.currentPickup.FinishPutdown(m_atPlayerPawn, lastPosition);
                m_atPlayerPawn.currentPickup = null;
                m_animator.SetTrigger(m_animPickupDestroyedID);
            }
        }

        /// <summary>
        /// Sets the spawn flag only on animators that have the parameter; OnPartyRegistered clears
        /// it and enables the component.
        /// </summary>
        internal void OnPlayerSpawn()
        {
            if (m_animatorParameters.HasParameter(m_animPlayerSpawnedID))
            {
                m_animator.SetBool(m_animPlayerSpawnedID, true);
            }
        }

        internal void OnPartyRegistered()
        {
            if (m_animatorParameters.HasParameter(m_animPlayerSpawnedID))
            {
                m_animator.SetBool(m_animPlayerSpawnedID, false);
            }
            this.enabled = true;
        }

        /// <summary>
        /// Fills every slot with the same position and restarts at slot 0, so both the oldest and
        /// the newest lookups return it until new positions arrive.
        /// </summary>
        public void StartLastWalkPositions(Vector3 position)
        {
            for (int i = 0; i < NumWalkPositions; ++i)
            {
                m_lastWalkPositions[i] = position;
            }
            m_lastWalkPositionIdx = 0;
        }

        /// <summary>
        /// Accepts a position only if it is at least 1 unit from the slot about to be overwritten,
        /// there is walkable ground within 2 units below, and that ground slopes 15 degrees or
        /// less.
        /// </summary>
        public bool CheckSafeWalkPosition(Vector3 position)
        {
            // Squared distance 1 is also 1 unit, so a point 0.9 away (0.81) is rejected and one
            // 1.1 away (1.21) passes.
            float sqrMag = Vector3.SqrMagnitude(m_lastWalkPositions[m_lastWalkPositionIdx] - position);
            if (sqrMag < 1.0f)
                return false;

            // The ray starts from the controller's own transform position raised by tolerance, not
            // from the passed position.
            Vector3 layHeight = transform.position + up * tolerance;
            RaycastHit info;
            Ray ray = new Ray(layHeight, down);
            if (!Physics.Raycast(ray, out info, 2.0f, (int)walkableLayer))
                return false;

            // Dont store position on 'not walkable' slopes.
            float slopeAngle = Vector3.Angle(info.normal, Vector3.up);
            if (slopeAngle > 15.0f)
                return false;

            return true;
        }

        /// <summary>
        /// Writes an accepted position into the ring and advances the index, wrapping after the
        /// last slot.
        /// </summary>
        public void SetLastWalkPosition(Vector3 position)
        {
            // Do not save any new position if respawning
            if (m_teleportReason != TeleportReason.None)
                return;

            if (CheckSafeWalkPosition(position))
            {
                // With NumWalkPositions 4, writes into slots 0, 1, 2, 3 leave the index at 0
                // again, so the next write replaces the first.
                m_lastWalkPositions[m_lastWalkPositionIdx] = position;
                ++m_lastWalkPositionIdx;
                if (m_lastWalkPositionIdx >= NumWalkPositions)
                    m_lastWalkPositionIdx = 0;
            }
        }

        /// <summary>
        /// The index points at the slot written next, which holds the oldest of the four entries.
        /// </summary>
        public Vector3 GetOldestSafeWalkingPosition()
        {
            return m_lastWalkPositions[m_lastWalkPositionIdx];
        }

        /// <summary>
        /// Steps one slot back from the write index, wrapping from 0 to 3, to get the most recent
        /// entry.
        /// </summary>
        public Vector3 GetLastWalkPosition()
        {
            int lastPosIdx = m_lastWalkPositionIdx - 1;
            if (lastPosIdx < 0)
                lastPosIdx = NumWalkPositions - 1;
            return m_lastWalkPositions[lastPosIdx];
        }

        /// <summary>
        /// Respawns use the oldest stored position, which is further back than the latest one.
        /// </summary>
        public void TeleportToLastWalkPosition(TeleportReason reason)
        {
            Vector3 position = GetOldestSafeWalkingPosition();
            TeleportToPosition(position, reason);
        }

        /// <summary>
        /// Does nothing when the game has teleport-to-land disabled; otherwise velocity is cleared
        /// and the fade teleport starts.
        /// </summary>
        public void TeleportToPosition(Vector3 position, TeleportReason reason)
        {
            if (SelveNexGame.ATInstance.teleportToLandEnabled)
            {
                m_rigidbody.velocity = Vector3.zero;
                // Raising the target 0.5 lets FadeTeleport cast down onto the ground: from y 10
                // the ray starts at 10.5 and reaches 8.5.
                StartCoroutine(FadeTeleport(position + Vector3.up * 0.5f, reason));
            }
        }

        /// <summary>
        /// Moves the player to a position, snapping instantly during a scene transition, otherwise
        /// behind a camera fade with respawn sounds, and then raises OnTeleportToLand.
        /// </summary>
        IEnumerator FadeTeleport(Vector3 position, TeleportReason reason)
        {
            // Stop if a teleport is already in progress.
            if (m_isTeleporting)
            {
                yield break;
            }

            // During a transition the move is immediate and sets neither m_isTeleporting nor the
            // teleport reason.
            if (TransitionController.Instance.transitioning)
            {
                transform.position = position;
                movement = Vector3.zero;
                currentGround.ProbeGround(position);
                transform.rotation = Quaternion.LookRotation(transform.forward, currentGround.PrimaryNormal());
            }
            else
            {
                // Set before the first yield so a second call in the meantime is dropped by the
                // check above.
                m_isTeleporting = true;
                ATCameraController cameraController = ATCameraController.ATInstance;
                bool alreadyFrozen = cameraController.IsFrozen;
                if (!alreadyFrozen)
                {
                    cameraController.Freeze(cameraController.transform.position, cameraController.transform.rotation);
                }
                // Blocks SetLastWalkPosition until the teleport ends, so positions passed over
                // during the respawn are not recorded.
                m_teleportReason = reason;
                switch (reason)
                {
                    case TeleportReason.WaterRespawn:
                        break;
                    case TeleportReason.LavaRespawn:
                        m_atPlayerPawn.PlayLavaRespawnSound();
                        break;
                    case TeleportReason.FallRespawn:
                        m_atPlayerPawn.PlayFallRespawnSound();
                        break;
                }

                // Camera is frozen only if it was not already, and is unfrozen after the fade-out
                // only in that case, leaving an existing freeze as it was.
                yield return cameraController.FadeOut();
                if (!alreadyFrozen)
                {
                    cameraController.Unfreeze();
                }

                // Stop scooter movement before teleporting it
                m_atPlayerPawn.StopScooterMovement();

                RaycastHit hitInfo;
                // Snaps onto walkable ground within 2 units below the raised target; without a hit
                // the raised point itself is used.
                bool hit = Physics.Raycast(position, Vector3.down, out hitInfo, 2.0f, (int)walkableLayer);

                transform.position = hit ? hitInfo.point : position;
                movement = Vector3.zero;
                currentGround.ProbeGround(transform.position);
                transform.rotation = Quaternion.LookRotation(transform.forward, Vector3.up);
                // The scooter is tilted to the ground normal, keeping the player's forward
                // projected onto that surface.
                if (m_isScooter)
                {
                    Vector3 scooterForward = Vector3.ProjectOnPlane(transform.forward, currentGround.PrimaryNormal());
                    m_atPlayerPawn.SetScooterRotation(Quaternion.LookRotation(scooterForward, currentGround.PrimaryNormal()));
                }

                yield return ATCameraController.ATInstance.FadeIn();

                switch (reason)
                {
                    case TeleportReason.WaterRespawn:
                        m_atPlayerPawn.PlayWaterRespawnSound();
                        break;
                    case TeleportReason.LavaRespawn:
                        break;
                    case TeleportReason.FallRespawn:
                        break;
                }
                // Clearing the reason lets safe walk positions be recorded again, and clearing the
                // flag allows the next teleport.
                m_teleportReason = TeleportReason.None;
                m_isTeleporting = false;
            }
            // Runs on both the instant and the faded path.
            if (OnTeleportToLand != null)
            {
                OnTeleportToLand();
            }
        }

        /// <summary>
        /// Faces the player along its horizontal movement when not turning; with zero movement the
        /// facing is left unchanged.
        /// </summary>
        public override void UpdateRotation()
        {
            if (!m_isTurning)
            {
                Vector3 direction = movement;

                direction.y = 0.0f;
                bool shouldMove = true;

                if (!m_atPlayerPawn.IsLeader || shouldMove)
                {
                    if (direction != Vector3.zero)
                    {
                        transform.forward = direction.normalized;
                    }
                }
            }
        }

        /// <summary>
        /// While the navmesh agent is enabled, the agent's velocity is used, otherwise the
        /// controller's own movement, so animations match whichever one is moving the character.
        /// </summary>
        private Vector3 GetMovementVector()
        {
            if (m_agent.enabled)
            {
                return m_agent.velocity;
            }
            return movement;
        }

        public bool IsPlayerMoving()
        {
            return GetMovementVector().sqrMagnitude > 0f;
        }

        public float GetMovementSpeed()
        {
            return GetMovementVector().magnitude;
        }

        /// <summary>
        /// Pushes movement, jump, fall, fidget and angle state to the animator each update and
        /// counts down the weapon-out timer.
        /// </summary>
        protected override void UpdateAnimations()
        {
            Vector3 moveDir = GetMovementVector();
            moveDir.y = 0;

            float angle = 0.0f;
            angle = Vector3.Angle(transform.forward, moveDir);

            // Speed relative to movementSpeed: moving at 3 with a run speed of 6 gives WalkSpeed
            // 0.5, and IsWalking is true whenever the fraction exceeds tinyTolerance.
            float fraction = moveDir.magnitude / movementSpeed;
            if (m_animator != null)
            {
                m_animator.SetBool(m_animIsWalkingID, fraction > tinyTolerance);
                m_animator.SetFloat(m_animWalkSpeedID, fraction);
                m_animator.SetBool(m_animIsJumpingID, isJumping);
                m_animator.SetBool(m_animIsFallingID, isFalling);
                // The falling animation plays only once the player has dropped below the height it
                // took off from.
                m_animator.SetBool(m_animIsFallingAnimID, isFalling && transform.position.y < m_takeoffHeight);
                m_animator.SetBool(m_animFidgetingID, m_isFidgeting);
                m_animator.SetFloat(m_animRandomID, Singleton<Game>.Instance.random.value);
                m_animator.SetFloat(m_animAngleID, angle);

                // The countdown runs only for animators with a HideWeapon trigger and only while
                // the timer is positive; when it hits zero the weapon is hidden.
                if (m_animatorParameters.HasParameter(m_animHideWeaponID) && m_weaponOutTimer > 0.0f)
                {
                    m_weaponOutTimer -= UpdateManager.deltaTime;
                    if (m_weaponOutTimer <= 0.0f)
                    {
                        SetHideWeaponTrigger();
                    }
                }
            }
            // Cleared even without an animator, so a Fidget call affects at most one update.
            m_isFidgeting = false;
        }

        /// <summary>
        /// Jumping covers the Jump state and traversal of a navmesh off-mesh link.
        /// </summary>
        public override bool isJumping
        {
            get
            {
                return (ATPlayerStateMachine.States)m_atPlayerStateMachine.currentState == ATPlayerStateMachine.States.Jump || m_atPlayerStateMachine.IsTraversingOffMeshLink;
            }
        }
        /// <summary>
        /// Falling covers the state machine's fall check, and also a death while not on ground.
        /// </summary>
        public override bool isFalling
        {
            get
            {
                return m_atPlayerStateMachine.CanPlayFallAnim || ((ATPlayerStateMachine.States)m_atPlayerStateMachine.currentState == ATPlayerStateMachine.States.Death && !MaintainingGround());
            }
        }

        public bool HasWeapon()
        {
            return m_atPlayerPawn.weapon != null;
        }

        public GameObject GetWeapon()
        {
            return m_atPlayerPawn.weapon;
        }

        public bool InCutscene()
        {
            return (ATPlayerStateMachine.States)m_atPlayerStateMachine.currentState == ATPlayerStateMachine.States.Cutscene;
        }

        /// <summary>
        /// Characters other than Jake get AlwaysAnimate and the stretch trigger; StopAbility
        /// restores the saved culling mode. Any pickup in progress or carried is cancelled first.
        /// </summary>
        internal void StartStretchMove()
        {
            // Jake uses it's own culling mode.
            if (m_atPlayerPawn.playerType != ATPlayerPawn.PlayerType.Jake)
            {
                m_animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
                m_animator.SetTrigger(m_animStretchMoveID);
            }

            // force pickup stop
            if (isCarrying || m_tryToPickup)
            {
                ForceStopPickup(true);
            }
            m_atPlayerStateMachine.StartStretchMove();
        }

        /// <summary>
        /// Restores the culling mode saved in Awake, except for Jake, and ends the ability in the
        /// player state machine.
        /// </summary>
        internal void StopAbility()
        {
            // Jake uses it's own culling mode 
            if (m_atPlayerPawn.playerType != ATPlayerPawn.PlayerType.Jake)
            {
                m_animator.cullingMode = m_defaultAnimatorCullingMode;
            }
            m_atPlayerStateMachine.StopAbility();
        }

        internal void MoveToPosition(Transform target)
        {
            m_atPlayerPawn.SetDestination(target.position);
        }

        public void StartTurningMotion()
        {
            // Do nothing
        }

        public void EndTurningMotion()
        {
            // Do nothing
        }

        /// <summary>
        /// While Finn is turning, the animator's root position and rotation are written straight to
        /// the transform, and DoUpdate skips base movement and rotation during this.
        /// </summary>
        private void OnAnimatorMove()
        {
            if (m_atPlayerPawn.playerType == ATPlayerPawn.PlayerType.Finn && m_isTurning)
            {
                // Rotation
                Quaternion rootRotation = transform.rotation;
                rootRotation *= m_animator.deltaRotation;
                transform.rotation = m_animator.rootRotation;

                // Movement
                Vector3 rootPosition = transform.position;
                rootPosition += m_animator.deltaPosition;
                transform.position = m_animator.rootPosition;
            }
        }

        internal bool ReachedDestination()
        {
            return m_atPlayerPawn.HasReachedDestination();
        }
        /// <summary>
        /// Ends any turning motion before the base stop.
        /// </summary>
        public override void Stop()
        {
            EndTurningMotion();
            base.Stop();
        }
        #endregion
    }
}
