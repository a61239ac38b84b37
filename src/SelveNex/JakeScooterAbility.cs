/*
 * Turns Jake into a rideable scooter that carries the rest of the party, and drives it each frame.
 * Activate swaps Jake's model for a transitional one and puts every party member's controller into
 * scooter mode. Movement is unlocked only once the attached-member count reaches the number of
 * controllers reporting IsScooter. The callbacks MorphIntoScooter, FinishScooterMorphing,
 * MorphIntoNormal and FinishNormalMorphing swap models, reshape the nav-mesh obstacle and start
 * the audio during the enter and exit morphs. Deactivate begins the exit, but the ability stays
 * active until FinishNormalMorphing. UpdateAbility turns the trigger input stored by
 * SetMovementInput into speed, steering, jump and gravity, checks for walls with a raycast, and
 * writes the result to the controller's movement.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Sellaren.SelveNex
{
    public class JakeScooterAbility : BaseAbility
	{
		/// <summary>
		/// True from Deactivate until FinishNormalMorphing or Reset; while it is set, UpdateAbility
		/// refuses to start a jump.
		/// </summary>
		public bool IsDeactivating { get { return m_isDeactivating; } }


        /// <summary>
        /// Seats for the riders, used by GetCharacterAttachmentPoint and AttachCharacter; Jake has
        /// no seat and falls back to his own pawn transform.
        /// </summary>
        [Header("Anchors")]
        [SerializeField] private Transform m_finnAttachmentPoint = null;
        [SerializeField] private Transform m_marcelineAttachmentPoint = null;
        [SerializeField] private Transform m_bmoAttachmentPoint = null;


        [Header("Models")]
        [SerializeField] private GameObject m_jakeModel = null;
        /// <summary>
        /// Root of the whole scooter hierarchy, shown and hidden through SetScooterActive; its
        /// transform is cached as m_scooterTransform and tilted to the ground in UpdateSteering.
        /// </summary>
        [SerializeField] private GameObject m_scooterModelParent = null;
        /// <summary>
        /// Transitional model, shown while morphing in both directions and hidden once a morph
        /// completes.
        /// </summary>
        [SerializeField] private GameObject m_jakeXModel = null;
        [SerializeField] private Animator m_jakeXAnimator = null;
        [SerializeField] private Animator m_scooterAnimator = null;
        [SerializeField] private GameObject m_scooterModel = null;
        /// <summary>
        /// Cached in Start and read by the obstacle raycast, UpdateSteering and SetRotation, so
        /// those must not run before Start.
        /// </summary>
        private Transform m_scooterTransform = null;

        /// <summary>
        /// The plain wheels spin in UpdateWheels. The X wheels replace them during the exit morph:
        /// ActivateWheels(true) in Deactivate shows the X wheels, and ActivateWheels(false) in
        /// FinishScooterMorphing restores the plain ones.
        /// </summary>
        [Header("Wheels")]
        [SerializeField] private Transform m_frontWheel = null;
        [SerializeField] private Transform m_rearWheel = null;
        [SerializeField] private Transform m_frontWheelX = null;
        [SerializeField] private Transform m_rearWheelX = null;


        [Header("Components")]

        [SerializeField] private ATPlayerController m_jakeController = null;
        [SerializeField] private ATPlayerPawn m_jakePawn = null;
        [SerializeField] private Rigidbody m_jakeRigidbody = null;
        [SerializeField] private NavMeshObstacle m_jakeNavMeshObstacle = null;


        /// <summary>
        /// Forward trigger value as passed in; UpdateSpeed uses it whenever it is above zero and
        /// otherwise falls back to m_reverseTrigger.
        /// </summary>
        private float m_forwardTrigger = 0f;
        /// <summary>
        /// Holds the negated backward trigger, so a pressed reverse trigger gives a negative value
        /// that pushes speed down.
        /// </summary>
        private float m_reverseTrigger = 0f;
        private Vector3 m_movementInput = Vector3.zero;
        private Vector3 m_velocity = Vector3.zero;
        /// <summary>
        /// Kept from the previous frame so UpdateSpeed can tell when input direction flipped while
        /// pressed against a wall.
        /// </summary>
        private float m_currentAcceleration = 0f;
        /// <summary>
        /// Signed speed along Jake's forward; after UpdateSpeed it lies in [0, m_maxSpeed] when
        /// moving forward and in [-m_maxBackwardsSpeed, 0] when reversing.
        /// </summary>
        private float m_currentSpeed = 0f;
        /// <summary>
        /// Absolute speed divided by m_maxSpeed, reverse included; with a max speed of 10 and a
        /// backwards max of 5, full reverse at -5 gives 0.5.
        /// </summary>
        [SerializeField, MyBox.ReadOnly] private float m_normalizedSpeed = 0f;
        /// <summary>
        /// Used both by the wall raycast and by the trigger callbacks that set
        /// m_collidingWithGround.
        /// </summary>
        [SerializeField] private LayerMask m_obstacleLayerMask;

        /// <summary>
        /// Resolved once in Start from the event names below and used for every PostEvent and
        /// SetParameter call.
        /// </summary>
        private int m_sndAccelerateEventID; 
        private int m_sndDecelerateEventID; 
        private int m_sndMovementEventID; 
        private int m_sndBrakeEventID; 
        private int m_sndJumpEventID;
        private int m_sndHornEventID;
        private int m_sndHitWallEventID;

        [Header("Movement")]
        [SerializeField] private float m_maxSpeed = 1f;
        [SerializeField] private float m_maxBackwardsSpeed = 1f;
        /// <summary>
        /// Degrees per second of yaw at full input and full normalized speed; UpdateSteering
        /// multiplies it by deltaTime.
        /// </summary>
        [SerializeField] private float m_maxSteeringSpeed = 45f;
        [SerializeField] private float m_accelerationRate = 1f;
        [SerializeField] private float m_decelerationRate = 1f;
        [Tooltip("What fraction of the steering speed is applied when the scooter has stopped (fraction increases to 1 when moving")]
        [SerializeField, Range(0f, 1f)] private float m_speedSteerFactor = 0.5f;
        /// <summary>
        /// BeginJump turns this into an upward speed of sqrt(2 * height * gravity); a height of
        /// 2.25 with gravity 8 gives 6.
        /// </summary>
        [SerializeField] private float m_jumpHeight = 2.25f;
        /// <summary>
        /// Length of the wall ray, cast from half a unit above Jake's position.
        /// </summary>
        [SerializeField] private float m_obstacleRayLength = 2f;
        /// <summary>
        /// Caps the magnitude of speed in UpdateSpeed while m_bumpedWall is set.
        /// </summary>
        [SerializeField] private float m_atWallMaxSpeed = 10f;

        [Header("Braking")]
        [SerializeField, Range(0f, 1f), Tooltip("The normalised speed the brake sound can trigger (must be above this speed when player has started braking).")] 
        private float m_speedThresholdToTriggerBrakeSound = 0f;
        [SerializeField, Range(0f, 1f), Tooltip("The normalised speed that will trigger the brake sound.")] 
        private float m_brakingSpeedThreshold = 0f;
        [SerializeField, Tooltip("The max time (in seconds) the player must brake in order to play the braking sound.")] 
        private float m_brakingTime;
        /// <summary>
        /// Timer and flag form the brake-sound state machine in UpdateBrakingSound; both are
        /// cleared whenever acceleration resumes.
        /// </summary>
        private float m_brakingTimer = 0f;
        private bool m_startedBraking = false;


		/// <summary>
		/// Set by BeginJump; cleared on landing in UpdateJump or by Reset. While it is set,
		/// deactivation and ability replacement are refused.
		/// </summary>
		private bool m_isJumping = false;
        /// <summary>
        /// True once every scooter-mode member is attached. While false, input is ignored and
        /// UpdateAbility only lets the scooter coast to a stop.
        /// </summary>
        private bool m_canMove = false;
        /// <summary>
        /// Tells UpdateAudio which of the accelerate and decelerate loops is currently playing and
        /// which one gets the speed parameter.
        /// </summary>
        private bool m_isDecelerating = false;
        /// <summary>
        /// Previous air state, so UpdateIsInAir stops or restarts the movement loop only on a
        /// transition.
        /// </summary>
        private bool m_isInAir = false;
        /// <summary>
        /// Set from trigger contacts; consulted only when the controller finds no ground and the
        /// rigidbody is nearly still.
        /// </summary>
        private bool m_collidingWithGround = false;
        private bool m_isDeactivating = false;


        /// <summary>
        /// Trigger hashes. ScooterOff fires both the transitional animator in MorphIntoNormal and
        /// the scooter animator in Deactivate.
        /// </summary>
        private int m_animScooterOnID = Animator.StringToHash("ScooterOn");
        private int m_animScooterOffID = Animator.StringToHash("ScooterOff");


        [Header("Audio Events")]

        [SerializeField] private string m_sndAccelerateEvent = string.Empty;
        [SerializeField] private string m_sndAccelerateParameter = string.Empty;

        [SerializeField] private string m_sndDecelerateEvent = string.Empty;
        [SerializeField] private string m_sndDecelerateParameter = string.Empty;

        [Tooltip("The audio event to play when Jake moves, but is stopped when jumping/falling")]
        [SerializeField] private string m_sndMovementEvent = string.Empty;
        [SerializeField] private string m_sndMovementParameter = string.Empty;

        [SerializeField] private string m_sndBrakeEvent = string.Empty;

        [SerializeField] private string m_sndJumpEvent = string.Empty;

        [SerializeField] private string m_sndHornEvent = string.Empty;

        [SerializeField] private string m_sndHitWallEvent = string.Empty;
        /// <summary>
        /// Compared with the normalized speed on the first frame of wall contact.
        /// </summary>
        [SerializeField, Range(0f, 1f)] private float m_velocityToTriggerHitWallEvent = 1f;
        /// <summary>
        /// True while the wall ray keeps hitting. It makes the stop and the hit sound happen once
        /// per contact, and it enables the wall speed cap in UpdateSpeed.
        /// </summary>
        private bool m_bumpedWall;

        /// <summary>
        /// Box shape applied in MorphIntoScooter; the capsule values read in Start are put back in
        /// MorphIntoNormal.
        /// </summary>
        [SerializeField] private Vector3 m_scooterNavMeshObstacleCentre = Vector3.zero;
        [SerializeField] private Vector3 m_scooterNavMeshObstacleSize = Vector3.zero;
        private Vector3 m_originalNavMeshCentre = Vector3.zero;
        private Vector3 m_originalNavMeshSize = Vector3.zero;


        // the amount of party members that are currently attached to invisible Jake Scooters
        // each time a party member is attached, this int is iterated... we can then check whether there is a value for each of the three party members
        // or if its just Jake
        private int m_partyMemberAttachedCount = 1;


        /// <summary>
        /// Any player type other than the three riders, Jake included, gets Jake's pawn transform.
        /// </summary>
        public Transform GetCharacterAttachmentPoint(ATPlayerPawn.PlayerType playerType)
        {
            switch (playerType)
            {
                case ATPlayerPawn.PlayerType.Finn:
                    return m_finnAttachmentPoint;
                case ATPlayerPawn.PlayerType.Marceline:
                    return m_marcelineAttachmentPoint;
                case ATPlayerPawn.PlayerType.BMO:
                    return m_bmoAttachmentPoint;
                default:
                    return m_jakePawn.transform;
            }
        }

        /// <summary>
        /// Activation needs all four conditions: Jake grounded, the game allowing the transform, no
        /// member flagged isStandingGround, and the party not split.
        /// </summary>
        public override bool CanActivateAbility ()
        {
            if ( !m_jakeController.MaintainingGround() )
                return false;

            SelveNexGame game = SelveNexGame.ATInstance;

            if ( !game.ScooterTransformAllowed() )
                return false;

            Party party = game.party;

            for ( int i = 0, n = party.members.Count; i < n; ++i )
            {
                if ( party.members[i].isStandingGround )    // they are (or were) standing on Jake's Scooter
                    return false;
            }

            return !game.IsPartySplit();
        }

        /// <summary>
        /// Replacement is allowed only after every rider has boarded and while no jump is in
        /// progress.
        /// </summary>
        public override bool CanReplaceAbility ()
        {
            return m_canMove && !m_isJumping;
        }

        protected override void Start ()
        {
            base.Start();

            // Captured before any morph so MorphIntoNormal can restore the capsule obstacle.
            m_originalNavMeshCentre = m_jakeNavMeshObstacle.center;
            m_originalNavMeshSize = m_jakeNavMeshObstacle.size;

            // A teleport back to land clears speed, the jump and deactivation flags, and the
            // attachment count through Reset.
            m_jakeController.OnTeleportToLand += Reset;

            m_sndAccelerateEventID = Fabric.EventManager.GetIDFromEventName(m_sndAccelerateEvent);
			m_sndDecelerateEventID = Fabric.EventManager.GetIDFromEventName(m_sndDecelerateEvent);
			m_sndMovementEventID = Fabric.EventManager.GetIDFromEventName(m_sndMovementEvent);
			m_sndBrakeEventID = Fabric.EventManager.GetIDFromEventName(m_sndBrakeEvent);
            m_sndJumpEventID = Fabric.EventManager.GetIDFromEventName(m_sndJumpEvent);
            m_sndHornEventID = Fabric.EventManager.GetIDFromEventName(m_sndHornEvent);
            m_sndHitWallEventID = Fabric.EventManager.GetIDFromEventName(m_sndHitWallEvent);

            // Keeps the scooter hidden until Activate shows it.
            SetScooterActive(false);

            m_scooterTransform = m_scooterModelParent.transform;
        }


        private void SetScooterActive(bool active)
        {
            m_scooterModelParent.SetActive(active);
        }

        /// <summary>
        /// The count goes back to 1 because Jake counts himself as attached.
        /// </summary>
        private void Reset ()
        {
            m_currentSpeed = 0.0f;
            m_normalizedSpeed = 0.0f;
            m_isJumping = false;
            m_isDeactivating = false;
            m_partyMemberAttachedCount = 1;
        }

        /// <summary>
        /// With every input at zero, UpdateSpeed applies only friction on later frames.
        /// </summary>
        private void ResetControls()
        {
            m_forwardTrigger = 0f;
            m_reverseTrigger = 0f;
            m_movementInput = Vector3.zero;
        }

        /// <summary>
        /// The scooter parent is shown with the transitional model visible and the scooter model
        /// hidden; MorphIntoScooter later swaps them.
        /// </summary>
        public override void Activate ()
        {
            base.Activate();

            Reset();

            m_jakeModel.SetActive(false);
            SetScooterActive(true);

            m_jakeXModel.SetActive (true);
            m_scooterModel.SetActive(false);

            m_jakeXAnimator.SetTrigger(m_animScooterOnID);

            // start jake's scooter functionality
            m_jakeController.StartScooter();

            // other characters
            StartPartyEnterAnimations();

            ATCameraController.ATInstance.HandleEnterScooter();

            // True at once only when at most one member controller reports IsScooter, since only
            // Jake is counted so far; otherwise AttachCharacter enables movement as riders board.
            m_canMove = IsAllPartyInScooter();
            m_isInAir = false;
            // Clears any old contact so the wall speed cap does not carry over into a new ride.
            m_bumpedWall = false;
        }
        
        /// <summary>
        /// Calls StartScooter on every party member's controller, each cast to ATPlayerController.
        /// </summary>
        private void StartPartyEnterAnimations()
        {
            Party party = SelveNexGame.ATInstance.party;

            for (int i=0; i<party.partySize; i++)
            {
                ATPlayerController pArchC = (ATPlayerController) party.members[i].GetController();
                pArchC.StartScooter();
            }
        }

        /// <summary>
        /// Counts member controllers reporting IsScooter and compares them with the attached count.
        /// With four such members, Jake plus three attached riders gives 4 &gt;= 4, so the result
        /// is true.
        /// </summary>
        private bool IsAllPartyInScooter()
        {
            Party party = SelveNexGame.ATInstance.party;

            int finnCount = 0;

            for (int i=0; i<party.partySize; ++i)
            {
                ATPlayerController aPC = (ATPlayerController) party.members[i].GetController();
                
                if ( aPC.IsScooter )
                    ++finnCount;
            }

            return m_partyMemberAttachedCount >= finnCount;
        }

        /// <summary>
        /// Shows the scooter model and turns the nav-mesh obstacle into a box of the configured
        /// size, so path-finding avoids the scooter's footprint rather than Jake's capsule.
        /// </summary>
        public void MorphIntoScooter() 
        {
            m_jakeXModel.SetActive(false);
            m_scooterModel.SetActive(true);

            m_jakeNavMeshObstacle.shape = NavMeshObstacleShape.Box;
            m_jakeNavMeshObstacle.center = m_scooterNavMeshObstacleCentre;
            m_jakeNavMeshObstacle.size = m_scooterNavMeshObstacleSize;
        }


        /// <summary>
        /// Each seated rider raises the count once per call, so attaching the same member twice
        /// counts twice; other player types are not counted. Movement unlocks on the call that
        /// makes the counts match.
        /// </summary>
        public void AttachCharacter(ATPlayerPawn playerPawn)
        {
            switch (playerPawn.playerType)
            {
                default:        // they have yet to morph into their Scooter form (maybe they are riding with Jake)
                    break;
                case ATPlayerPawn.PlayerType.Finn: 
                    playerPawn.EnterScooter(m_finnAttachmentPoint);
                    ++m_partyMemberAttachedCount;
                    break;
                case ATPlayerPawn.PlayerType.Marceline: 
                    playerPawn.EnterScooter(m_marcelineAttachmentPoint);
                    ++m_partyMemberAttachedCount;
                    break;
                case ATPlayerPawn.PlayerType.BMO: 
                    playerPawn.EnterScooter(m_bmoAttachmentPoint);
                    ++m_partyMemberAttachedCount;
                    break;
            }

            if (IsAllPartyInScooter())
                m_canMove = true;
        }

        /// <summary>
        /// Starts the accelerate and movement loops at the current normalized speed, which is 0
        /// right after Activate. It also resets the audio state and shows the plain wheels.
        /// </summary>
        public void FinishScooterMorphing()
        {
            Fabric.EventManager eventManager = Fabric.EventManager.Instance;
            eventManager.PostEvent(m_sndAccelerateEventID, Fabric.EventAction.PlaySound, gameObject);
            eventManager.SetParameter(m_sndAccelerateEventID, m_sndAccelerateParameter, m_normalizedSpeed, gameObject);
            eventManager.PostEvent(m_sndMovementEventID, Fabric.EventAction.PlaySound, gameObject);
            eventManager.SetParameter(m_sndMovementEventID, m_sndMovementParameter, m_normalizedSpeed, gameObject); 
            m_isDecelerating = false;
            m_startedBraking = false;

            ActivateWheels(false);
        }

        /// <summary>
        /// Hides the scooter, shows the transitional model with its exit trigger, and restores the
        /// capsule obstacle captured in Start.
        /// </summary>
        public void MorphIntoNormal()
        {
            SetScooterActive(false);

            m_jakeXModel.SetActive(true);

            m_jakeXAnimator.SetTrigger(m_animScooterOffID);

            m_jakeNavMeshObstacle.shape = NavMeshObstacleShape.Capsule;
            m_jakeNavMeshObstacle.center = m_originalNavMeshCentre;
            m_jakeNavMeshObstacle.size = m_originalNavMeshSize;
        }

        /// <summary>
        /// Exactly one wheel of each front and rear pair is visible at any time.
        /// </summary>
        private void ActivateWheels(bool xWheels)
        {
            m_frontWheel.gameObject.SetActive(!xWheels);
            m_frontWheelX.gameObject.SetActive(xWheels);
            m_rearWheel.gameObject.SetActive(!xWheels);
            m_rearWheelX.gameObject.SetActive(xWheels);
        }

        /// <summary>
        /// Last step of the exit: Jake's model returns, the controller and camera leave scooter
        /// mode, and the ability finally reports inactive.
        /// </summary>
        public void FinishNormalMorphing()
        {
            m_jakeXModel.SetActive(false);
            m_jakeModel.SetActive(true);
            
            // stop jake's scooter functionality

            m_jakeController.StopScooter();

            ATCameraController.ATInstance.HandleExitScooter();

            m_isActive = false;
            m_isDeactivating = false;
        }

		public override void UpdateAbility ()
		{            
            // Nothing moves or changes state while the controller is teleporting.
            if ( m_jakeController.isTeleporting )
				return;

            bool isGrounded = m_jakeController.AcquiringGround();
            if ( !isGrounded )
            {
                // Below 0.01 squared speed, which is 0.1 units per second, the trigger contact
                // decides groundedness when the controller finds no ground.
                if ( m_jakeRigidbody.velocity.sqrMagnitude <= 0.01f )
                    isGrounded = m_collidingWithGround; 
            }

            // Runs while riders are still boarding or after Deactivate. With no input, friction
            // brings speed to zero, and after that movement is no longer written.
            if ( !m_canMove )
            {
                if(Mathf.Abs(m_currentSpeed) > 0f)//needed for slowing down to a stop
                {
                    UpdateIsInAir(isGrounded);
                    UpdateSpeed();
                    Vector3 movementToCurrentFacingDirection = m_currentSpeed * transform.forward;
                    m_velocity.x = movementToCurrentFacingDirection.x;
                    m_velocity.z = movementToCurrentFacingDirection.z;
                    if ( !isGrounded ) 
                        m_velocity -= m_jakeController.up * m_jakePawn.gravity * m_jakeController.deltaTime;
                    else
                        m_velocity.y = 0f;

                    m_jakeController.movement = m_velocity;
                }
				return;
			}					

			// Deactivation needs ground and no jump, and it returns before any movement is written
			// this frame.
			if ( m_atInput.primaryAbilityWasPressed && isGrounded && !m_isJumping ) 		// deactivate
			{
				Deactivate();
				return;
			}

            if (m_atInput.scooterHornWasPressed)
                Fabric.EventManager.Instance.PostEvent(m_sndHornEventID, Fabric.EventAction.PlaySound, gameObject);

            // Order matters: speed is updated first so steering scales with this frame's
            // normalized speed and the wheels spin at this frame's speed.
            UpdateIsInAir(isGrounded);
            UpdateSpeed();
            UpdateSteering();
            UpdateWheels();

            // Horizontal velocity is rebuilt from speed along the facing every frame, while y
            // carries over for jumping and gravity.
            Vector3 movementToFacingDirection = m_currentSpeed * transform.forward;
            m_velocity.x = movementToFacingDirection.x;
            m_velocity.z = movementToFacingDirection.z;

			if ( m_jakeController.currentControlState.jumpingEnabled && m_atInput.jumpWasPressed && isGrounded && !m_isDeactivating ) 
				BeginJump();

            // During a jump UpdateJump owns the vertical motion; otherwise gravity accumulates in
            // the air and y is zeroed on the ground.
            if ( m_isJumping )
                UpdateJump(isGrounded);
            else if ( !isGrounded )
                m_velocity -= m_jakeController.up * m_jakePawn.gravity * m_jakeController.deltaTime;
            else
                m_velocity.y = 0f;

            // The ray points along the scooter's forward or backward by the sign of speed, so
            // reversing into a wall is caught as well.
            Vector3 start = transform.position;
            start.y += 0.5f;

            if ( Physics.Raycast(start, m_currentSpeed >= 0 ? m_scooterTransform.forward : -m_scooterTransform.forward, m_obstacleRayLength, m_obstacleLayerMask) )
            {
                // First contact only: speed drops to zero, and the hit sound plays if the
                // normalized speed computed this frame reached the threshold.
                if ( !m_bumpedWall )
                {
                    m_currentSpeed = 0.0f;
                    if ( m_normalizedSpeed >= m_velocityToTriggerHitWallEvent )
                        Fabric.EventManager.Instance.PostEvent(m_sndHitWallEventID, Fabric.EventAction.PlaySound, gameObject);

                    m_bumpedWall = true;
                }

                // While blocked, only the vertical part is sent to the controller; m_velocity
                // itself keeps its horizontal values.
                Vector3 newVelocity = m_velocity;
                newVelocity.x = 0.0f;
                newVelocity.z = 0.0f;

                m_jakeController.movement = newVelocity;
            }
            else
            {
                m_jakeController.movement = m_velocity;
                m_bumpedWall = false;
            }
		}

        /// <summary>
        /// The movement loop stops on takeoff and restarts on landing; frames with no change post
        /// nothing.
        /// </summary>
        private void UpdateIsInAir(bool isGrounded)
        {
            bool wasInAir = m_isInAir;
            m_isInAir = !isGrounded;

            if ( wasInAir != m_isInAir ) 
                Fabric.EventManager.Instance.PostEvent(m_sndMovementEventID, m_isInAir ? Fabric.EventAction.StopSound : Fabric.EventAction.PlaySound, gameObject);
        }


        
        // force deactivate
        public override void Deactivate () 
		{
			// Riders other than Jake are ejected with ExitScooter(false) and input is frozen. The
			// X wheels show while the scooter animator plays its exit and all scooter audio stops.
			// Any remaining speed coasts down through the locked branch of UpdateAbility.
			base.Deactivate();

            m_isActive = true;          // we are only truly deactivated once Jake has finished 'exiting scooter'
            m_isDeactivating = true;

            Party party = SelveNexGame.ATInstance.party;

            for ( int i = 0, n = party.partySize; i < n; ++i )
            {
                if ( party.members[i].playerType == ATPlayerPawn.PlayerType.Jake )  continue;

                party.members[i].ExitScooter(false);
            }

            m_canMove = false;
            m_partyMemberAttachedCount = 1;

            ActivateWheels(true);

            ResetControls();

            // play Jake's skateboard morph animation (active for Jake only)
            m_scooterAnimator.SetTrigger (m_animScooterOffID);

            StopScooterAudio();
        }

        /// <summary>
        /// Tears down the scooter at once, without the exit animations. When isDeactivating is
        /// true, riders are left as they are; otherwise each non-Jake member is ejected with
        /// ExitScooter(true).
        /// </summary>
        public void ForceStopScooter(bool isDeactivating)
        {
            m_isActive = false;

            if ( !isDeactivating )
            {
                Party party = SelveNexGame.ATInstance.party;

                for ( int i = 0; i < party.partySize; ++i )
                {
                    if ( party.members[i].playerType == ATPlayerPawn.PlayerType.Jake )  continue;

                    party.members[i].ExitScooter(true);
                }
            }

            m_jakeXModel.SetActive(false);

            SetScooterActive(false);

            m_jakeModel.SetActive(true);

            // stop jake's scooter functionality
            m_jakeController.StopScooter();

            ATCameraController.ATInstance.HandleExitScooter();

            m_canMove = false;

            ResetControls();

            StopScooterAudio();
        }

		/// <summary>
		/// Zeroes speed, acceleration and input; m_normalizedSpeed keeps its value until the next
		/// UpdateSpeed.
		/// </summary>
		public void StopScooterMovement () 
		{
            m_currentSpeed = 0;
            m_currentAcceleration = 0;
            m_forwardTrigger = 0;
            m_reverseTrigger = 0;
            m_movementInput = Vector3.zero;
		}

        /// <summary>
        /// Stops the looping and horn events; jump and hit-wall events are not stopped here.
        /// </summary>
        private void StopScooterAudio()
		{
            Fabric.EventManager eventManager = Fabric.EventManager.Instance;
            eventManager.PostEvent(m_sndAccelerateEventID, Fabric.EventAction.StopSound, gameObject);
            eventManager.PostEvent(m_sndDecelerateEventID, Fabric.EventAction.StopSound, gameObject);
            eventManager.PostEvent(m_sndMovementEventID, Fabric.EventAction.StopSound, gameObject);
            eventManager.PostEvent(m_sndBrakeEventID, Fabric.EventAction.StopSound, gameObject);
            eventManager.PostEvent(m_sndHornEventID, Fabric.EventAction.StopSound, gameObject);
        }

        /// <summary>
        /// Sets the scooter model's rotation directly; UpdateSteering then eases from it toward the
        /// ground-aligned rotation.
        /// </summary>
        internal void SetRotation(Quaternion quaternion)
        {
            m_scooterTransform.rotation = quaternion;
        }

		/// <summary>
		/// Integrates input into speed, applies the wall rules, then brakes or adds friction by
		/// direction and clamps. With rate 2 and dt 0.1 at speed 1 under full reverse, speed goes 1
		/// - 0.2 = 0.8, then 0.6 after the extra brake. With no input, friction 1 and speed 0.05,
		/// the result 0.05 - 0.1 is clamped to 0, so friction never reverses direction.
		/// </summary>
		private void UpdateSpeed () 
		{
            float input = m_forwardTrigger > 0 ? m_forwardTrigger : m_reverseTrigger;         // v = 1 or -1 when pressed - 0 when not (can allow for some smooth accel/decel as well)

            float previousAcceleration = m_currentAcceleration;
            m_currentAcceleration = input * m_accelerationRate;
            m_currentSpeed += m_currentAcceleration * UpdateManager.deltaTime;

            if ( m_bumpedWall )
            {
                // Mathf.Sign(0) is 1, so releasing a pressed reverse trigger at a wall also counts
                // as a direction change and zeroes speed.
                if ( Mathf.Sign(m_currentAcceleration) != Mathf.Sign(previousAcceleration) )
                    m_currentSpeed = 0.0f;
                else if ( m_currentSpeed < 0 )
                    m_currentSpeed = Mathf.Max(m_currentSpeed, -m_atWallMaxSpeed);
                else
                    m_currentSpeed = Mathf.Min(m_currentSpeed, m_atWallMaxSpeed);
            }

            if (m_currentSpeed > 0) 
            {
                if ( m_currentAcceleration < 0 ) 
                    m_currentSpeed -= m_accelerationRate * UpdateManager.deltaTime;
                else if ( m_currentAcceleration == 0 ) // friction
                    m_currentSpeed -= m_decelerationRate * UpdateManager.deltaTime;
                
                m_currentSpeed = Mathf.Clamp(m_currentSpeed, 0, m_maxSpeed);

            } 
            else if (m_currentSpeed < 0) 
            {
                if ( m_currentAcceleration > 0 ) 
                    m_currentSpeed += m_accelerationRate * UpdateManager.deltaTime;
                else if ( m_currentAcceleration == 0 ) // friction
                    m_currentSpeed += m_decelerationRate * UpdateManager.deltaTime;

                m_currentSpeed = Mathf.Clamp(m_currentSpeed, -m_maxBackwardsSpeed, 0);
            }

            float prevSpeed = m_normalizedSpeed;
            m_normalizedSpeed = m_currentSpeed < 0f ? m_currentSpeed / - m_maxSpeed : m_currentSpeed / m_maxSpeed;
            
            // Audio follows speed only while controllable, so coasting after Deactivate changes no
            // audio parameters.
            if ( m_canMove )
                UpdateAudio(prevSpeed);
        }

        #region Audio Events

        private void UpdateAudio(float previousSpeed)
        {
            Fabric.EventManager eventManager = Fabric.EventManager.Instance;

            // if stopped OR if decelerating but used to be moving towards accelerating scenario - STOP deceleration sound
            if ( Mathf.Approximately(m_normalizedSpeed, 0f) || previousSpeed < m_normalizedSpeed )
            {
                // Switching back to the accelerate loop happens only from the decelerating state,
                // and it also cancels any brake tracking.
                if ( m_isDecelerating )
                {
                    eventManager.PostEvent(m_sndDecelerateEventID, Fabric.EventAction.StopSound, gameObject);
                    eventManager.PostEvent(m_sndAccelerateEventID, Fabric.EventAction.PlaySound, gameObject);

                    m_isDecelerating = false;                    
                    m_startedBraking = false;
                }
            }
            // decelerating, but can still play brake sound - must go past that point in order for it to play
            else if ( previousSpeed > m_normalizedSpeed )
            {
                if ( !m_isDecelerating )
                {
                    eventManager.PostEvent(m_sndAccelerateEventID, Fabric.EventAction.StopSound, gameObject);
                    eventManager.PostEvent(m_sndDecelerateEventID, Fabric.EventAction.PlaySound, gameObject);

                    m_isDecelerating = true;
                }

                // Brake tracking advances only on frames where speed is falling.
                UpdateBrakingSound(previousSpeed);
            }

            // update volume param of correct sound, depending on whether we're accelerating or decelerating
            if ( m_isDecelerating )
                eventManager.SetParameter(m_sndDecelerateEventID, m_sndDecelerateParameter, m_normalizedSpeed, gameObject);
            else
                eventManager.SetParameter(m_sndAccelerateEventID, m_sndAccelerateParameter, m_normalizedSpeed, gameObject);

            // always update the movement audio
            eventManager.SetParameter(m_sndMovementEventID, m_sndMovementParameter, m_normalizedSpeed, gameObject);

        }

        /// <summary>
        /// With a trigger threshold of 0.8, a braking threshold of 0.2 and a time of 0.5: slowing
        /// from 0.9 starts the timer, and dropping to 0.2 or lower within 0.5 s plays the brake
        /// sound once. Otherwise tracking is dropped, and it restarts only if a later falling frame
        /// begins from 0.8 or higher.
        /// </summary>
        private void UpdateBrakingSound(float previousSpeed)
        {
            // already started braking - check for braking sound..
            if ( m_startedBraking )
            {
                m_brakingTimer += UpdateManager.deltaTime;

                // play sound and stop update
                if ( m_normalizedSpeed <= m_brakingSpeedThreshold && m_brakingTimer <= m_brakingTime )
                {
                    Fabric.EventManager.Instance.PostEvent(m_sndBrakeEventID, Fabric.EventAction.PlaySound, gameObject);
                    m_startedBraking = false;
                }
                // if time has expired, and the speed hasn't ascended enough: don't play the audio event
                else if ( m_brakingTimer > m_brakingTime )
                    m_startedBraking = false;
            }
            // if we haven't started braking, but our previous frames speed had already exceeded the speed required to trigger the braking sound - allow a single playthrough
            else if ( previousSpeed >= m_speedThresholdToTriggerBrakeSound )
            {
                m_startedBraking = true;
                m_brakingTimer = 0f;
            }
        }

        #endregion

		private void UpdateSteering () 
		{
            var groundNormal = m_jakeController.currentGround.PrimaryNormal();

            // Input is mirrored when reversing, so the yaw direction flips with the direction of
            // travel.
            float horizontalInput = m_currentSpeed >= 0 ? m_movementInput.x : -m_movementInput.x;
            float hSteering = m_maxSteeringSpeed * horizontalInput * (m_speedSteerFactor + (1f - m_speedSteerFactor) * GetNormalizedSpeed());
            // Yaws the ability's own transform about world up; that transform's forward is what
            // speed is applied along.
            transform.Rotate(Vector3.up, hSteering * UpdateManager.deltaTime);

                Vector3 newRotDir = Vector3.ProjectOnPlane(transform.forward, groundNormal); // move at the same rate applied to jake's movement so they're in sync
                Quaternion newRot = Quaternion.LookRotation(newRotDir, groundNormal);


                // The scooter model eases toward the facing projected onto the ground normal, by
                // at most 1 degree per call and only when more than 1 degree away.
                if(Quaternion.Angle(m_scooterTransform.rotation, newRot) > 1f)
                {
                    m_scooterTransform.rotation = Quaternion.RotateTowards(m_scooterModelParent.transform.rotation, newRot, 1f);
                }                
        }

        /// <summary>
        /// Turns this frame's travel into wheel spin: distance over a radius of 1 gives radians,
        /// then degrees. Speed 5 with dt 0.02 gives 0.1 rad, about 5.7 degrees; only the plain
        /// wheels spin.
        /// </summary>
        private void UpdateWheels()
        {
            float circumference = m_currentSpeed * UpdateManager.deltaTime;
            float wheelRadius = 1f;  //approximate
                        
            float xRot = (circumference / wheelRadius) * Mathf.Rad2Deg;

            m_rearWheel.transform.Rotate(xRot, 0f, 0f);
            m_frontWheel.transform.Rotate(xRot, 0f, 0f);

        }


        internal void SetMovementInput (Vector3 movement, float fwd_trigger, float bckw_trigger)
		{
            // While locked, new input is dropped and the last stored values, cleared by
            // ResetControls on exit, remain.
            if ( !m_canMove )   return;

			m_forwardTrigger = fwd_trigger;
            m_reverseTrigger = -bckw_trigger;       // store forwards and backwards input separately - flip back input to keep speed increase/decrease consistency
   			m_movementInput = movement;
		}

		public float GetCurrentSpeed( )
		{
			return m_currentSpeed;
		}

        public float GetNormalizedSpeed( )
		{
			return m_normalizedSpeed;
		}

		public bool IsMoving()
		{
			// Exact comparison with zero, which friction reaches through clamping.
			return m_currentSpeed == 0 ? false : true;
		}

		/// <summary>
		/// Turns off ground clamping and the slope limit so the controller does not pull the
		/// scooter back down. It then adds the upward speed along the pawn's up to the current
		/// velocity and plays the jump sound.
		/// </summary>
		private void BeginJump() 
		{
			m_isJumping = true;
			m_jakeController.SetClamping(false);
			m_jakeController.SetSlopeLimit(false);
			float jumpVelocity = 2f * m_jumpHeight * m_jakePawn.gravity;
			Vector3 jump = m_jakePawn.transform.up * Mathf.Sqrt(jumpVelocity);
			m_velocity += jump;
			Fabric.EventManager.Instance.PostEvent(m_sndJumpEventID, Fabric.EventAction.PlaySound, gameObject);
		}

		private void UpdateJump(bool isGrounded) 
		{
            // Splits m_velocity into the Utils.ProjectVectorOnPlane result and the remainder in
            // movement, which takes gravity.
            Vector3 movementAlongMovementDir = Utils.ProjectVectorOnPlane(m_jakeController.up, m_velocity);

            Vector3 movement = m_velocity - movementAlongMovementDir;

            // The jump ends when the remainder points more than 90 degrees from up, that is
            // falling, while grounded; clamping and the slope limit are then restored.
            if (Vector3.Angle(movement, m_jakeController.up) > 90f && isGrounded)
			{
				m_velocity = movementAlongMovementDir;
				m_jakeController.SetSlopeLimit(true);
				m_jakeController.SetClamping(true);
				m_isJumping = false;
                
				return;
			}

        
            // In the air the projected part eases toward the controller's local movement at the
            // pawn's jump acceleration.
            movementAlongMovementDir = Vector3.MoveTowards(movementAlongMovementDir, m_jakeController.LocalMovement() * m_jakeController.movementSpeed, m_jakePawn.jumpAcceleration * m_jakeController.deltaTime);
            movement -= m_jakeController.up * m_jakePawn.gravity * m_jakeController.deltaTime;
            m_velocity = movementAlongMovementDir + movement;
        }

        public void OnCollisionEnter(Collision other)
        {
            // Destructible checks run only while active, which includes the exit morph because
            // Deactivate keeps m_isActive true.
            if ( !m_isActive )  return;

            m_jakeController.CheckDestructible(other.collider);
        }

        public void OnTriggerEnter(Collider other)
        {
            // The layer is in the mask when OR-ing its bit changes nothing; layer 8 is bit 256.
            if ( m_obstacleLayerMask == ( m_obstacleLayerMask | (1 << other.gameObject.layer ) ) )
                m_collidingWithGround = true;
        }

        public void OnTriggerExit(Collider other)
        {
            // Any exiting collider on a matching layer clears the flag, even if another one still
            // overlaps.
            if ( m_obstacleLayerMask == ( m_obstacleLayerMask | (1 << other.gameObject.layer ) ) )
                m_collidingWithGround = false;
        }
    }
}
