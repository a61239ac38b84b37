/*
 * Drives a boat that the party boards and steers. Each update turns throttle, brake and steer
 * input into a signed forward speed and a yaw turn, adds a decaying external push, and writes the
 * result to the rigidbody. While a captain is registered, the boat is also placed on the ocean
 * surface with bobbing and sway, the bow-wave shader and audio parameters are fed, and late update
 * scales a detached stationary effect in and out. Boarding and disembarking pass through fade
 * coroutines and a game callback that swap Jake models, start or stop audio, toggle the collider
 * and the cannon. Passenger slots are saved to and rebuilt from player progress, and a small list
 * of reachable sea loot supplies the nearest target for Jake's hand-grab sequence.
 */
using Fabric;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// Registers itself for late updates in Start, and uses the serialization callback to turn
    /// audio event names into IDs before the asset is saved.
    /// </summary>
    public class Boat : BaseObject, ILateUpdateObject, ISerializationCallbackReceiver
    {
        /// <summary>
        /// Seats for the four party members; GetMountTransform picks one of them by player type.
        /// </summary>
        [Header("Mounts")]
        [SerializeField]
        private Transform m_finnMountTransform;
        [SerializeField]
        private Transform m_jakeMountTransform;
        [SerializeField]
        private Transform m_bmoMountTransform;
        [SerializeField]
        private Transform m_marcelineMountTransform;
        /// <summary>
        /// The length of this array sets the passenger capacity, because Awake sizes m_passengers
        /// from it and every passenger loop runs to this length.
        /// </summary>
        [SerializeField]
        private Transform[] m_passengerMountTransforms;

        [SerializeField]
        private GameObject m_princessBubblegum;

        /// <summary>
        /// Templates searched by SubPassengerType; the first match in array order is instantiated
        /// when a passenger boards or is loaded.
        /// </summary>
        [SerializeField]
        private SidequestPassengerDropoff[] m_passengerPrefabs;

        [SerializeField]
        private GameObject m_jakeFishHand;

        /// <summary>
        /// Slot array parallel to m_passengerMountTransforms. A null entry is a free seat, and the
        /// passenger in slot i is mounted on transform i.
        /// </summary>
        private SidequestPassengerDropoff[] m_passengers;
        /// <summary>
        /// Kept in step with the non-null slots by AddPassenger, DoDropOff and LoadPassengers, and
        /// used as the capacity check in AddPassenger.
        /// </summary>
        private int m_numberOfPassengers;

        /// <summary>
        /// Used twice: for the bump raycast in UpdateMovement and for the layer test that decides
        /// the hit-wall sound in OnCollisionEnter.
        /// </summary>
        [SerializeField]
        private LayerMask m_obstacleLayerMask;
        /// <summary>
        /// Length of the bump ray, measured from one unit above the boat pivot.
        /// </summary>
        [SerializeField]
        private float m_obstacleRayLength = 8.0f;
        /// <summary>
        /// This field and the next two are filled lazily by InitJakeModels from child objects under
        /// Jake's transform.
        /// </summary>
        private GameObject m_jakeModel;
        private GameObject m_jakeXModel;
        private Animator m_jakeXAnimator;

        /// <summary>
        /// Once this quest is complete, Princess Bubblegum is shown, unless the hide quest is also
        /// complete, because the hide check runs first.
        /// </summary>
        [SerializeField]
        private Quest m_showPrincessBubblegumAfterQuest;
        [SerializeField]
        private Quest m_hidePrincessBubblegumAfterQuest;
        /// <summary>
        /// Holds Princess Bubblegum's visibility from OnStartCutscene so that OnFinishCutscene can
        /// restore it.
        /// </summary>
        private bool m_originalActiveState;

        /// <summary>
        /// Normalised speed at or above which a collision with the obstacle layers plays the
        /// hit-wall sound. At 1, the boat must be at full unmodified max speed, or full reverse
        /// speed.
        /// </summary>
        [SerializeField]
        [Range(0.0f, 1.0f)]
        private float m_normalisedVelocityToTriggerHitWallEvent = 1.0f;

        [Header("Audio Events")]
        [SerializeField]
        private string m_sndBoatVelocityEvent = string.Empty;
        /// <summary>
        /// Baked from the event name in OnBeforeSerialize and hidden from the inspector. Zero means
        /// no event, and the PostEvent calls are guarded on that.
        /// </summary>
        [SerializeField, HideInInspector]
        private int m_sndBoatVelocityEventID;
        [SerializeField]
        private string m_sndBoatVelocityParameter = string.Empty;
        [SerializeField]
        private string m_sndBoatVelocityWaveHeightParameter = string.Empty;

        [SerializeField, Space(10)]
        private string m_sndWaveHeightEvent = string.Empty;
        [SerializeField, HideInInspector]
        private int m_sndWaveHeightEventID;
        [SerializeField]
        private string m_sndWaveHeightParameter = string.Empty;

        [SerializeField, Space(10)]
        private string m_sndSwayEvent = string.Empty;
        /// <summary>
        /// Sway event ID: the sound is started in Start, and SimulateWaterPosition feeds its sway
        /// and velocity parameters.
        /// </summary>
        [SerializeField, HideInInspector]
        private int m_sndBoatSwayEventID;
        /// <summary>
        /// Posted for play in OnEnterBoat and for stop in OnExitBoat, only when non-zero.
        /// </summary>
        [SerializeField, HideInInspector]
        private int m_sndBoatSwayVelocityEventID;
        [SerializeField]
        private string m_sndSwayParameter = string.Empty;
        [SerializeField]
        private string m_sndSwayVelocityParameter = string.Empty;

        [SerializeField]
        private string m_sndBoatCannonFireEvent = string.Empty;
        [SerializeField, HideInInspector]
        private int m_sndBoatCannonFireEventID;

        [SerializeField]
        private string m_sndBoatHitWallEvent = string.Empty;
        [SerializeField, HideInInspector]
        private int m_sndBoatHitWallEventID;


        /// <summary>
        /// Shader property IDs for the bow-wave material's two sides, resolved once in Awake.
        /// </summary>
        private int m_rightControlID;
        private int m_leftControlID;

        /// <summary>
        /// Animator parameter hashes shared by the cannon, hatch and Marceline animators.
        /// </summary>
        private int m_animEnabledID = Animator.StringToHash("Enabled");
        private int m_animBoatFireID = Animator.StringToHash("BoatFire");
        [Space(10)]
        [SerializeField]
        private Animator m_cannonAnimator;
        [SerializeField]
        private Animator m_hatchAnimator;

        [Space(10)]
        public Transform lookAtBoatTransform;
        [SerializeField]
        private Transform m_frontAnchorPoint;
        /// <summary>
        /// Source of every speed, drag, steering, bobbing and sway constant used below.
        /// </summary>
        [SerializeField]
        private BoatConfiguration m_boatConfiguration;

        [Header("Shooting Parameters")]
        [SerializeField]
        private float m_shootingCooldown;
        [SerializeField]
        private float m_shootingMissingTime;
        [SerializeField]
        private float m_shootingSpeed;
        /// <summary>
        /// A single projectile instance that is reused for every shot. CanShoot also asks it
        /// whether it can be fired again.
        /// </summary>
        [SerializeField]
        private BoatCannonProjectile m_shootingProjectile;
        [SerializeField]
        private Transform m_cannonFiringPosition;

        /// <summary>
        /// Shooting is allowed only while this is below zero. It starts at -1 so the first shot is
        /// ready, and Shoot sets it to the cooldown value.
        /// </summary>
        private float m_shootingCoolDownTimer;
        /// <summary>
        /// Turned off by Board and Disembark, and turned on only by EnableCannon.
        /// </summary>
        private bool m_cannonIsEnabled;

        [Space(10)]
        [SerializeField]
        private Transform m_wheel;
        /// <summary>
        /// When set through SetWheelRef, the wheel copies this transform's world rotation every
        /// water-simulation step.
        /// </summary>
        private Transform m_wheelRef;

        [Header("Boat Bow Wave Parameters")]
        [SerializeField]
        private Renderer m_bowWaveRenderer;
        [SerializeField]
        [Range(0.0f, 0.99f)]
        private float m_startBowWaveDelay;
        [SerializeField]
        [Range(0.0f, 1.0f)]
        private float m_bowWaveSwayAdjustment;
        /// <summary>
        /// World point of a slowing zone. When it is zero, or the target is 1, the target is
        /// applied without any angle test.
        /// </summary>
        public Vector3 slowingSpeedCenter;
        /// <summary>
        /// Multiplies the forward max speed in UpdateMovement and eases toward
        /// slowingSpeedModifierTarget at about one unit of the gap per second.
        /// </summary>
        public float slowingSpeedModifier = 1.0f;
        public float slowingSpeedModifierTarget = 1.0f;

        [Space(10)]
		[SerializeField]
        private Transform m_boatTrail;
        /// <summary>
        /// Trail rotations for forward and reverse travel. The backward one is the forward one
        /// turned 180 degrees about y.
        /// </summary>
        private Vector3 m_forwardBoatTrailAngles;
        private Vector3 m_backwardBoatTrailAngles;

        /// <summary>
        /// Reparented in Start to the boat's parent, so activation and placement are mirrored by
        /// hand in SetActive, OnEnable, OnDisable and DoLateUpdate.
        /// </summary>
        [SerializeField]
        private Transform m_boatStationaryVfx;
        [SerializeField]
        private float m_stationaryVfxIncreaseScaleTime = 0.5f;
        [SerializeField]
        private float m_stationaryVfxDecreaseScaleTime = 1.0f;
        /// <summary>
        /// Absolute speed at or above which the stationary effect shrinks away; below it, the
        /// effect grows back.
        /// </summary>
        [SerializeField]
        private float m_stationaryVfxVelocityThreshold = 0.75f;
        /// <summary>
        /// Elapsed time of the current grow or shrink. It is seeded from the current scale so a
        /// reversal continues from where it was.
        /// </summary>
        private float m_stationaryVfxScaleTimer = 0.0f;
        private Vector3 m_initialStationaryVfxScale;
        /// <summary>
        /// True while growing or shown, false while shrinking. Each flip reseeds the timer.
        /// </summary>
        private bool m_showingStationaryVfx = true;
        [System.NonSerialized]
        public ATPlayerPawn captain;

        /// <summary>
        /// Fixed key for the boat's audio environment zone list. It is used to create, select and
        /// clear that list.
        /// </summary>
        public int AudioZoneIndex { get { return 500; } }

        public GameObject PrincessBubblegum { get { return m_princessBubblegum; } }

        private Rigidbody m_rigidbody;

        [SerializeField, HideInInspector]
        private Collider m_collider;
        /// <summary>
        /// Steer input: x is the steering amount, and its absolute value is compared against 0.95
        /// for the fast-turn ramp.
        /// </summary>
        internal Vector3 movement;
        /// <summary>
        /// Forward and brake inputs are set from outside the class and read in UpdateMovement;
        /// brake takes priority whenever it is above zero.
        /// </summary>
        internal float forward;
        internal float brake;
        private BoatMovement m_movement;
        /// <summary>
        /// The fraction of steering and sway-center movement kept at zero speed. It rises linearly
        /// to 1 at full normalised speed.
        /// </summary>
        private float m_speedSteerFactor;

        /// <summary>
        /// Accumulated sine phases for bobbing and swaying; they only grow over time.
        /// </summary>
        private float m_currentBobbing;
        private float m_currentSwaying;
        /// <summary>
        /// Slow roll offset that leans into steering, added on top of the oscillating sway.
        /// </summary>
        private float m_currentSwayCenter;
        /// <summary>
        /// Signed speed fraction: 0 to 1 forward against the modified max, 0 to -1 in reverse. It
        /// feeds audio parameters.
        /// </summary>
        private float m_currentVelocityNrm;

        public bool onBoat { get; internal set; }
        private Poseidon m_poseidon;

        private OceanProperties m_ocean;

        private bool m_paused;

        private Animator m_marcelineAnimator;

        private ATPlayerController m_jakePlayer;

        private bool m_showCatchLootUIInteraction;
        private string m_promptCatchText = "TID_InputAction_Collect_Loot";

        /// <summary>
        /// Up to MaxSeaLootReachable loot objects near Jake. Null entries are skipped when the
        /// nearest is chosen.
        /// </summary>
        private SeaLoot[] m_seaLootReachable;
        private const int MaxSeaLootReachable = 10;
        /// <summary>
        /// Next write position in m_seaLootReachable; it resets to 0 once the array has been
        /// filled.
        /// </summary>
        private int m_seaLootAddIndex;
        /// <summary>
        /// Count that drives the catch prompt; it is capped at MaxSeaLootReachable and never goes
        /// below zero.
        /// </summary>
        private int m_numSeaLootAccessible;

        private int m_grabFishID = Animator.StringToHash("GrabFish");

        /// <summary>
        /// Loot chosen by JakeCatchLoot and used later by ActivateFishingHand and FishGrab.
        /// </summary>
        private SeaLoot m_selectedloot;

        [SerializeField]
        private BMONavigationApp m_bmoNavigationApp;

        /// <summary>
        /// Fast-turn ramp state: GetTargetSteerSpeed interpolates from "from" to "to" over
        /// m_targetMaxSteerTime using m_maxSteerTimer.
        /// </summary>
        private float m_fromTargetMaxSteerSpeed;
        private float m_toTargetMaxSteerSpeed;
        private float m_currentTargetSteerSpeed;
        private float m_maxSteerTimer;
        private float m_targetMaxSteerTime;
        private bool m_increasingMaxSteerSpeed;
        /// <summary>
        /// Set each movement step by the obstacle raycast; while it is true, the bow wave is forced
        /// to its idle value.
        /// </summary>
        private bool m_bumpedWall;

        #region Animation

        private int m_animOnBoatID = Animator.StringToHash("OnBoat");
        private int m_animFishID = Animator.StringToHash("Fishing");

        #endregion

        /// <summary>
        /// Internal movement state: a signed scalar speed along the flattened forward axis, plus an
        /// external world-space velocity that decays on its own.
        /// </summary>
        private struct BoatMovement
        {
            /// <summary>
            /// The boat current velocity.
            /// </summary>
            public float velocity;

            /// <summary>
            /// The boat external velocity.
            /// </summary>
            public Vector3 externalVelocity;

            /// <summary>
            /// The boat acceleration.
            /// </summary>
            public float acceleration;
        }

        /// <summary>
        /// True between Pause and Resume; while it is set, DoUpdate skips movement and
        /// external-velocity decay.
        /// </summary>
        public bool isPaused { get { return m_paused; } }

        /// <summary>
        /// Left empty; it is only required by ISerializationCallbackReceiver.
        /// </summary>
        public void OnAfterDeserialize()
        {
        }

        /// <summary>
        /// Runs before Unity serializes the component, so name-to-ID lookups happen when the asset
        /// is saved rather than during play.
        /// </summary>
        public void OnBeforeSerialize()
        {
            // Each ID is reset first so that a cleared event name stores 0, which the play and
            // stop calls treat as no event.
            m_sndBoatVelocityEventID = 0;
            if (!string.IsNullOrEmpty(m_sndBoatVelocityEvent))
            {
                m_sndBoatVelocityEventID = Fabric.EventManager.GetIDFromEventName(m_sndBoatVelocityEvent);
            }

            m_sndWaveHeightEventID = 0;
            if (!string.IsNullOrEmpty(m_sndWaveHeightEvent))
            {
                m_sndWaveHeightEventID = Fabric.EventManager.GetIDFromEventName(m_sndWaveHeightEvent);
            }

            m_sndBoatSwayEventID = 0;
            if (!string.IsNullOrEmpty(m_sndSwayEvent))
            {
                m_sndBoatSwayEventID = Fabric.EventManager.GetIDFromEventName(m_sndSwayEvent);
            }

            m_sndBoatCannonFireEventID = 0;
            if (!string.IsNullOrEmpty(m_sndBoatCannonFireEvent))
            {
                m_sndBoatCannonFireEventID = Fabric.EventManager.GetIDFromEventName(m_sndBoatCannonFireEvent);
            }

            m_sndBoatHitWallEventID = 0;
            if (!string.IsNullOrEmpty(m_sndBoatHitWallEvent))
            {
                m_sndBoatHitWallEventID = Fabric.EventManager.GetIDFromEventName(m_sndBoatHitWallEvent);
            }

            // The collider is cached here so the serialized reference is ready for Awake.
            m_collider = GetComponent<Collider>();
        }

        protected override void Awake()
        {
            base.Awake();
            m_rightControlID = Shader.PropertyToID("_RightControl");
            m_leftControlID = Shader.PropertyToID("_LeftControl");
            // Both bow-wave sides start at 1, the same value SimulateWaterPosition writes when the
            // boat is bumped or not moving forward. Reading .material gives this renderer its own
            // material copy.
            m_bowWaveRenderer.material.SetFloat(m_rightControlID, 1.0f);
            m_bowWaveRenderer.material.SetFloat(m_leftControlID, 1.0f);
            // Stays off until boarding enables it in Board or HandleBoardBoat.
            m_collider.enabled = false;
            m_seaLootReachable = new SeaLoot[MaxSeaLootReachable];
            // Passenger slots are sized to the mount count, so slot i always has mount i.
            m_passengers = new SidequestPassengerDropoff[m_passengerMountTransforms.Length];
        }

        protected override void Start()
        {
            base.Start();
            // Needed for DoLateUpdate to be called at all.
            UpdateManager.Instance.RegisterLateUpdate(this);
            m_rigidbody = GetComponent<Rigidbody>();
            SelveNexGame game = SelveNexGame.ATInstance;
            // Poseidon arrives through a callback. Until HandlePoseidonSpawned runs, DoUpdate and
            // SimulateWaterPosition return early.
            game.GetPoseidon(HandlePoseidonSpawned);
            m_currentSwayCenter = 0.0f;
            m_currentSwaying = 0.0f;
            if (m_sndBoatSwayEventID != 0)
            {
                Fabric.EventManager.Instance.PostEvent(m_sndBoatSwayEventID, EventAction.PlaySound, gameObject);
            }
            // Set below zero so CanShoot passes the cooldown check right away.
            m_shootingCoolDownTimer = -1.0f;
            // Parks the reusable projectile at the muzzle, facing the firing direction, and hides
            // it until it is fired.
            m_shootingProjectile.transform.position = m_cannonFiringPosition.position;
            m_shootingProjectile.transform.forward = m_cannonFiringPosition.forward;
            m_shootingProjectile.gameObject.SetActive(false);

            // Converts a percentage to a fraction; for example, 30 becomes 0.3 of full steering at
            // zero speed.
            m_speedSteerFactor = m_boatConfiguration.percentageSteeringStopped / 100.0f;

            if (m_jakeFishHand != null)
            {
                m_jakeFishHand.SetActive(false);
            }

            // Hidden until ShouldShowPrincessBubblegum has checked the quests.
            m_princessBubblegum.SetActive(false);

            PlayerProgress progress = game.playerProgress;
            // Quest lookups need loaded progress. If it is not loaded yet, the same registration
            // waits for OnLoadComplete.
            if (progress.isLoaded)
            {
                progress.questLog.RegisterQuestStatusChangedNotification(m_showPrincessBubblegumAfterQuest, OnQuestStatusChanged);
                progress.questLog.RegisterQuestStatusChangedNotification(m_hidePrincessBubblegumAfterQuest, OnQuestStatusChanged);
                ShouldShowPrincessBubblegum();
            }
            else
            {
                progress.OnLoadComplete += HandlePlayerProgressLoaded;
            }

            if (m_boatTrail != null)
            {
                m_forwardBoatTrailAngles = m_boatTrail.localEulerAngles;
                m_backwardBoatTrailAngles = m_forwardBoatTrailAngles;
                // For example, a trail at local y = 0 gets a backward y of -180.
                m_backwardBoatTrailAngles.y -= 180f;
            }

            if (m_boatStationaryVfx != null)
            {
                // Detached from the boat so it takes only the position and yaw copied in
                // DoLateUpdate, not the bob and sway rotation.
                m_boatStationaryVfx.SetParent(transform.parent);
                m_initialStationaryVfxScale = m_boatStationaryVfx.localScale;
            }
        }

        /// <summary>
        /// A one-shot handler: it unsubscribes itself first, then does the same registration and
        /// quest check that Start does when progress is already loaded.
        /// </summary>
        private void HandlePlayerProgressLoaded()
        {
            PlayerProgress progress = SelveNexGame.ATInstance.playerProgress;
            progress.OnLoadComplete -= HandlePlayerProgressLoaded;
            progress.questLog.RegisterQuestStatusChangedNotification(m_showPrincessBubblegumAfterQuest, OnQuestStatusChanged);
            progress.questLog.RegisterQuestStatusChangedNotification(m_hidePrincessBubblegumAfterQuest, OnQuestStatusChanged);
            ShouldShowPrincessBubblegum();
        }


        /// <summary>
        /// Creates a new environment zone list for the boat in the manager.
        /// </summary>
        public void CreateAudioZone() {
            AudioEnvironmentZoneManager.Instance.CreateNewList(AudioZoneIndex);
        }

        private void OnQuestStatusChanged(Quest quest)
        {
            ShouldShowPrincessBubblegum();
        }

        /// <summary>
        /// The hide quest is checked first, so once both are complete the character stays hidden.
        /// Each handler is deregistered once its state is final. If neither quest is complete, the
        /// current visibility is left as it is.
        /// </summary>
        private void ShouldShowPrincessBubblegum()
        {
            QuestLog questLog = SelveNexGame.ATInstance.playerProgress.questLog;
            if (questLog.HasCompletedQuest(m_hidePrincessBubblegumAfterQuest))
            {
                m_princessBubblegum.SetActive(false);
                questLog.DeregisterQuestStatusChangedNotification(m_hidePrincessBubblegumAfterQuest, OnQuestStatusChanged);
            }
            else if (questLog.HasCompletedQuest(m_showPrincessBubblegumAfterQuest))
            {
                m_princessBubblegum.SetActive(true);
                questLog.DeregisterQuestStatusChangedNotification(m_showPrincessBubblegumAfterQuest, OnQuestStatusChanged);
            }
        }

        internal void OnStartCutscene()
        {
            // Saves the current state so OnFinishCutscene restores it exactly, whether it was
            // shown or hidden.
            m_originalActiveState = m_princessBubblegum.activeSelf;
            m_princessBubblegum.SetActive(false);
        }

        internal void OnFinishCutscene()
        {
            m_princessBubblegum.SetActive(m_originalActiveState);
        }

        /// <summary>
        /// Finds the regular and boat Jake models by child name under the party's Jake transform,
        /// and caches the boat model's animator.
        /// </summary>
        private void InitJakeModels()
        {
            Transform jakeTransform = SelveNexGame.ATInstance.party.jake.transform;
            if (jakeTransform != null)
            {
                m_jakeModel = jakeTransform.Find("Jake_MASTER").gameObject;
                m_jakeXModel = jakeTransform.Find("JakeX_MASTER").gameObject;
                if (m_jakeXModel != null)
                {
                    m_jakeXAnimator = m_jakeXModel.GetComponent<Animator>();
                }
            }
        }

        /// <summary>
        /// The speed the rigidbody keeps after impact replaces the internal speed, signed by the
        /// current direction. For example, an internal -3 with a post-hit magnitude of 2 becomes
        /// -2.
        /// </summary>
        private void OnCollisionEnter(Collision collision)
        {
            float velocity = m_rigidbody.velocity.magnitude * (m_movement.velocity < 0.0f ? -1.0f : 1.0f);
            // The layer test shifts 1 by the collider's layer: layer 8 gives 256, which must be
            // set in the mask. The sound also needs the normalised post-hit speed to reach the
            // threshold.
            if ((m_obstacleLayerMask.value & (1 << collision.collider.gameObject.layer)) != 0 && GetNormalizedSpeed(velocity) >= m_normalisedVelocityToTriggerHitWallEvent)
            {
                Fabric.EventManager.Instance.PostEvent(m_sndBoatHitWallEventID, EventAction.PlaySound, gameObject);
            }
            // Written after the check, so later movement continues from the slowed speed.
            m_movement.velocity = velocity;
        }


        private void HandlePoseidonSpawned(Poseidon poseidon)
        {
            m_poseidon = poseidon;
            // The ocean sampler is built from Poseidon's water material and is used for every
            // height lookup in SimulateWaterPosition.
            m_ocean = new OceanProperties(m_poseidon.WaterMaterial);
        }

        /// <summary>
        /// Sets properties to 0 to be able to not brake at the end of a board run.
        /// </summary>
        public void Stop()
        {
            // Clears speed, acceleration, sway lean and inputs. The external push and the sine
            // phases are kept.
            m_movement.velocity = 0.0f;
            m_movement.acceleration = 0.0f;
            m_currentSwayCenter = 0.0f;
            forward = 0.0f;
            brake = 0.0f;
            movement = Vector3.zero;
        }

        internal void Pause()
        {
            // Zeroes only the rigidbody. The internal speed is kept, and since DoUpdate skips
            // movement while paused, nothing writes the rigidbody again until Resume.
            m_rigidbody.velocity = Vector3.zero;
            m_paused = true;
        }

        internal void Resume()
        {
            m_paused = false;
        }

        /// <summary>
        /// Returns true or false depending on the in motion parameter.
        /// </summary>
        /// <returns>true or false boolean.</returns>
        public bool InMotion()
        {
            // An exact comparison; clamping in UpdateMovement brings forward speed to exactly 0
            // once drag overtakes it.
            return (!(m_movement.velocity == 0.0f));
        }


        /// <summary>
        /// Returns the current speed of the boat.
        /// </summary>
        /// <returns>Current speed of boat as a float.</returns>
        public float GetCurrentSpeed()
        {
            return m_movement.velocity;
        }

        public override void DoUpdate()
        {
            // Nothing runs until the Poseidon callback has delivered the ocean.
            if (m_poseidon == false) return; // we need this to continue

            if (!m_paused)
            {
                UpdateMovement();
                UpdateExternalVelocity();
            }

            Fabric.EventManager eventManager = Fabric.EventManager.Instance;
            // Sent every update, even while paused, so the engine sound follows the last
            // normalised speed.
            eventManager.SetParameter(m_sndBoatVelocityEventID, m_sndBoatVelocityParameter, m_currentVelocityNrm, gameObject);
            
            if (captain != null)
            {
                // The water placement and everything after it, including the cannon cooldown, run
                // only while a captain is registered.
                SimulateWaterPosition();
                if (m_jakePlayer == null)
                {
                    ATPlayerPawn jake = SelveNexGame.ATInstance.party.jake;
                    if (jake != null)
                    {
                        // Jake's controller is cached lazily for the loot-catching checks and
                        // flags.
                        m_jakePlayer = (ATPlayerController)jake.GetController();
                    }
                }

            }

        }

        /// <summary>
        /// Moves the boat based on the current movement direction and processes boats max speed.
        /// </summary>
        private void UpdateMovement()
        {
            Vector3 startPos = transform.position;
            startPos.y += 1.0f;
            // Cast from one unit above the pivot, backward while braking and forward otherwise.
            // The result only gates the bow-wave effect.
            m_bumpedWall = Physics.Raycast(startPos, brake > 0.0f ? -transform.forward : transform.forward, m_obstacleRayLength, m_obstacleLayerMask);
            // Braking while moving forward decelerates at brakingSpeed. Braking while stopped or
            // reversing accelerates backward at reverseAcceleration. For example, brake 1, speed
            // 5, brakingSpeed 10 and a 0.02 s step give 4.8.
            if (brake > 0.0f)
            {
                if (m_movement.velocity > 0.0f)
                {
                    m_movement.acceleration = -brake * m_boatConfiguration.brakingSpeed;
                }
                else
                {
                    m_movement.acceleration = -brake * m_boatConfiguration.reverseAcceleration;
                }
            }
            else
            {
                // Without brake, forward input while reversing uses brakingSpeed to cancel the
                // reverse. Otherwise it uses reverseAcceleration as the forward rate.
                if (m_movement.velocity < 0.0f)
                {
                    m_movement.acceleration = this.forward * m_boatConfiguration.brakingSpeed;
                }
                else
                {
                    m_movement.acceleration = this.forward * m_boatConfiguration.reverseAcceleration;
                }
            }
            m_movement.velocity += m_movement.acceleration * UpdateManager.deltaTime;

            // update wheel steering
            float currentNormalisedSpeed = GetNormalizedSpeed();
            // Updated every step so the ramp in GetTargetSteerSpeed can reseed from the current
            // value.
            m_currentTargetSteerSpeed = GetTargetSteerSpeed(currentNormalisedSpeed);
            float steerAmount = movement.x;
            // Degrees per second equal target speed × steer × direction sign × speed factor. For
            // example, 60 × 1 × 1 × (0.3 + 0.7 × 0.5) = 39. The sign flips in reverse, so the same
            // input turns the bow the other way.
            float steeringSpeed = (m_currentTargetSteerSpeed * steerAmount) * (m_movement.velocity >= 0.0f ? 1 : -1) * (m_speedSteerFactor + (1.0f - m_speedSteerFactor) * currentNormalisedSpeed);
            transform.Rotate(Vector3.up, steeringSpeed * UpdateManager.deltaTime);

            // Drag is subtracted first, then the result is clamped to the modified max. For
            // example, a max of 20 with a modifier of 0.5 caps speed at 10, and 12 becomes 10 with
            // a normalised value of 1.
            if (m_movement.velocity > 0.0f)
            {
                m_movement.velocity -= m_boatConfiguration.drag * UpdateManager.deltaTime;
                float currentMaxSpeed = m_boatConfiguration.GetMaxSpeed() * slowingSpeedModifier;
                m_movement.velocity = Mathf.Clamp(m_movement.velocity, 0.0f, currentMaxSpeed);
                m_currentVelocityNrm = m_movement.velocity / currentMaxSpeed;
            }
            else if (m_movement.velocity < 0.0f)
            {
                // In reverse, drag pulls the speed toward zero, and the clamp keeps it between
                // -maxReverseSpeed and 0. The normalised value is negative; for example, -2 / 4
                // gives -0.5. At exactly zero the previous value is left as it is.
                float drag = m_boatConfiguration.drag;
                m_movement.velocity += drag * UpdateManager.deltaTime;
                m_movement.velocity = Mathf.Clamp(m_movement.velocity, -m_boatConfiguration.maxReverseSpeed, 0);
                m_currentVelocityNrm = m_movement.velocity / m_boatConfiguration.maxReverseSpeed;
            }


            // Flattened so that pitch from the water surface never pushes the boat up or down.
            Vector3 forward = transform.forward;
            forward.y = 0.0f;
            forward.Normalize();

            float target = slowingSpeedModifierTarget;
            // The slowing target applies only while the zone center is within 80 degrees on either
            // side of the bow. Heading away from it, full speed is restored gradually.
            if (target < 1f && slowingSpeedCenter != Vector3.zero)
            {
                Vector3 offset = slowingSpeedCenter - transform.position;
                float angle = Utils.SignedAngle(offset, transform.forward, Vector3.up);
                if (angle < -80f || angle > 80f) 
                {
                    target = 1f;
                }
            }

            // Uses a per-frame fraction of Time.deltaTime, so it approaches the target
            // exponentially. At 60 fps, each frame closes about 1.7% of the gap.
            slowingSpeedModifier = Mathf.Lerp(slowingSpeedModifier, target, 1.0f * Time.deltaTime);

            // Final velocity is the horizontal forward speed plus the external push. The external
            // part is added unscaled, so pushes also work while the boat is stopped.
            m_rigidbody.velocity = forward * m_movement.velocity + m_movement.externalVelocity;

            if (m_boatTrail != null)
            {
                m_boatTrail.localEulerAngles = m_movement.velocity >= 0.0f ? m_forwardBoatTrailAngles : m_backwardBoatTrailAngles;
            }
        }

        /// <summary>
        /// Ramps from standard to max steering speed while steering is near full and speed is at
        /// least 95%, and back again otherwise. For example, with standard 40, max 80, a current 60
        /// and an increase time of 2, the timer is seeded at 0.5 × 2 = 1 s, so the ramp continues
        /// from 60 without a jump.
        /// </summary>
        private float GetTargetSteerSpeed(float normalisedSpeed)
        {
            if (Mathf.Abs(movement.x) > 0.95f && normalisedSpeed >= 0.95f)
            {
                if (!m_increasingMaxSteerSpeed)
                {
                    m_fromTargetMaxSteerSpeed = m_boatConfiguration.standardSteeringSpeed;
                    m_toTargetMaxSteerSpeed = m_boatConfiguration.maxSteeringSpeed;
                    m_targetMaxSteerTime = m_boatConfiguration.maxSteerSpeedIncreaseTime;
                    // Seeding from the current speed's position between the endpoints lets a ramp
                    // that was cut short resume from its present value.
                    m_maxSteerTimer = Mathf.InverseLerp(m_fromTargetMaxSteerSpeed, m_toTargetMaxSteerSpeed, m_currentTargetSteerSpeed) * m_targetMaxSteerTime;
                    m_increasingMaxSteerSpeed = true;
                }
            }
            else if (m_increasingMaxSteerSpeed)
            {
                m_fromTargetMaxSteerSpeed = m_boatConfiguration.maxSteeringSpeed;
                m_toTargetMaxSteerSpeed = m_boatConfiguration.standardSteeringSpeed;
                m_maxSteerTimer = 0f;
                m_targetMaxSteerTime = m_boatConfiguration.maxSteerSpeedDecreaseTime;
                // For the way back, from and to are swapped. For example, InverseLerp(80, 40, 60)
                // is 0.5 of the decrease time.
                m_maxSteerTimer = Mathf.InverseLerp(m_fromTargetMaxSteerSpeed, m_toTargetMaxSteerSpeed, m_currentTargetSteerSpeed) * m_targetMaxSteerTime;
                m_increasingMaxSteerSpeed = false;
            }

            // Once the timer reaches the ramp time, the end value is held. With a zero ramp time,
            // as Board sets, this returns the standard speed at once.
            if (m_maxSteerTimer < m_targetMaxSteerTime)
            {
                m_maxSteerTimer += UpdateManager.deltaTime;
                return Mathf.Lerp(m_fromTargetMaxSteerSpeed, m_toTargetMaxSteerSpeed, (m_maxSteerTimer / m_targetMaxSteerTime));
            }
            return m_toTargetMaxSteerSpeed;
        }

        /// <summary>
        /// Slowly goes back to zero after being applied a force if the force is larger than 0.1f magnitude.
        /// </summary>
        private void UpdateExternalVelocity()
        {
            if (m_movement.externalVelocity.sqrMagnitude > 0.1f)
            {
                m_movement.externalVelocity = Vector3.Lerp(m_movement.externalVelocity, Vector3.zero, Time.deltaTime);
                if (m_movement.externalVelocity.sqrMagnitude <= 0.1f)
                {
                    m_movement.externalVelocity = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Adds any force to the boat.
        /// </summary>
        /// <param name="force">Vector with the force direction and magnitude.</param>
        public void ApplyForce(Vector3 force)
        {
            // Pushes accumulate directly into the external velocity that UpdateMovement adds to
            // the rigidbody each step.
            m_movement.externalVelocity += force;
        }

        /// <summary>
        /// Simulates making the boat go up and down due to water bobbing. 
        /// </summary>
        public void SimulateWaterPosition()
        {
            if (m_poseidon == false) return; // we need this to continue

            // The pivot and the front anchor are both height-adjusted on the ocean, so the look
            // rotation below pitches the boat along the local wave slope.
            Vector3 boatSimulatedPosition = m_ocean.GetHeightAdjusted(m_poseidon, transform.localPosition);
            Vector3 simulatedFrontAnchorPosition = m_ocean.GetHeightAdjusted(m_poseidon, m_frontAnchorPoint.position);

            m_currentBobbing += m_boatConfiguration.bobbingSpeed * UpdateManager.deltaTime;
            // The same bob offset goes on both points, so bobbing raises and lowers the boat
            // without changing its pitch.
            float bobOffset = (Mathf.Sin(m_currentBobbing) * m_boatConfiguration.bobbingHeight);
            boatSimulatedPosition.y += bobOffset;
            simulatedFrontAnchorPosition.y += bobOffset;

            m_currentSwaying += m_boatConfiguration.swayingSpeed * UpdateManager.deltaTime;
            float swayingValue = Mathf.Sin(m_currentSwaying);
            float swayingOffset = swayingValue * m_boatConfiguration.swayingDistance;
            // While steering, the lean grows toward the turn at swayCenterMoveSpeed scaled by the
            // speed factor. Without steering, it eases back by the same scaled rate. When it is
            // within one unscaled step of zero, it snaps to 0.
            if (Mathf.Abs(movement.x) > 0.0f)
            {
                m_currentSwayCenter += movement.x * m_boatConfiguration.swayCenterMoveSpeed * (m_speedSteerFactor + (1.0f - m_speedSteerFactor) * GetNormalizedSpeed()) * UpdateManager.deltaTime;
            }
            else if (Mathf.Abs(m_currentSwayCenter) > m_boatConfiguration.swayCenterMoveSpeed * UpdateManager.deltaTime)
            {
                m_currentSwayCenter -= Mathf.Sign(m_currentSwayCenter) * m_boatConfiguration.swayCenterMoveSpeed * (m_speedSteerFactor + (1.0f - m_speedSteerFactor) * GetNormalizedSpeed()) * UpdateManager.deltaTime;
            }
            else
            {
                m_currentSwayCenter = 0.0f;
            }
            // The clamp keeps the lean within ± swayCenterMaxDistance degrees.
            m_currentSwayCenter = Mathf.Clamp(m_currentSwayCenter, -m_boatConfiguration.swayCenterMaxDistance, m_boatConfiguration.swayCenterMaxDistance);
            swayingOffset += m_currentSwayCenter;

            // Roll about the local z axis in degrees: the oscillating sway plus the lean.
            Quaternion swayRotation = Quaternion.Euler(0.0f, 0.0f, swayingOffset);

            transform.position = boatSimulatedPosition;
            transform.rotation = Quaternion.LookRotation(simulatedFrontAnchorPosition - boatSimulatedPosition) * swayRotation;
            float normalizedSpeed = GetNormalizedSpeed();
            if (!m_bumpedWall && m_movement.velocity > 0.0f)
            {
                // The speed term goes from 1 at the delay threshold to -1 at full speed. For
                // example, with delay 0.2 and speed 0.6, (0.4 / 0.8) × 2 = 1, giving 0. The sway
                // fraction then shifts the right side by swayDelta and the left by (1 -
                // swayDelta).
                float speedDelta = 1.0f - (((normalizedSpeed - m_startBowWaveDelay) / (1.0f - m_startBowWaveDelay)) * 2);
                float swayDelta = swayingOffset / m_boatConfiguration.swayingDistance;
                m_bowWaveRenderer.material.SetFloat(m_rightControlID, speedDelta + (swayDelta * m_bowWaveSwayAdjustment));
                m_bowWaveRenderer.material.SetFloat(m_leftControlID, speedDelta + ((1.0f - swayDelta) * m_bowWaveSwayAdjustment));
            }
            else
            {
                // Bumped or not moving forward: both sides return to the same value Awake sets.
                m_bowWaveRenderer.material.SetFloat(m_rightControlID, 1.0f);
                m_bowWaveRenderer.material.SetFloat(m_leftControlID, 1.0f);
            }

            Fabric.EventManager eventManager = Fabric.EventManager.Instance;
            eventManager.SetParameter(m_sndWaveHeightEventID, m_sndWaveHeightParameter, m_poseidon.waveHeight, gameObject);
            // Wave height is sent both to the wave event and, under its own parameter, to the
            // velocity event.
            eventManager.SetParameter(m_sndBoatVelocityEventID, m_sndBoatVelocityWaveHeightParameter, m_poseidon.waveHeight, gameObject);
            eventManager.SetParameter(m_sndBoatSwayEventID, m_sndSwayParameter, swayingValue, gameObject);
            eventManager.SetParameter(m_sndBoatSwayEventID, m_sndSwayVelocityParameter, m_currentVelocityNrm, gameObject);

            // The cooldown counts down only here, so it advances only while a captain is
            // registered and Poseidon exists.
            if (m_shootingCoolDownTimer > 0.0f)
            {
                m_shootingCoolDownTimer -= UpdateManager.deltaTime;
            }

            UpdateAnimations();
        }

        private void UpdateAnimations()
        {
            // Copies the wheel reference's world rotation onto the visible wheel when a reference
            // has been given.
            if (m_wheelRef != null)
            {
                m_wheel.rotation = m_wheelRef.rotation;
            }
        }

        public void SetWheelRef(Transform wheelRef)
        {
            m_wheelRef = wheelRef;
        }

        /// <summary>
        /// The stationary effect is no longer a child, so it has to be toggled together with the
        /// boat.
        /// </summary>
        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
            m_boatStationaryVfx.gameObject.SetActive(active);
        }

        /// <summary>
        /// Keeps the detached stationary effect under the boat with yaw only. It shrinks it to
        /// nothing and deactivates it above the speed threshold, and grows it back to its initial
        /// scale below.
        /// </summary>
        public void DoLateUpdate()
        {
            if (m_boatStationaryVfx == null || captain == null)
            {
                return;
            }

            m_boatStationaryVfx.position = transform.position;
            m_boatStationaryVfx.localEulerAngles = new Vector3(0.0f, transform.localEulerAngles.y, 0.0f);

            if (Mathf.Abs(m_movement.velocity) >= m_stationaryVfxVelocityThreshold)
            {
                if (m_boatStationaryVfx.gameObject.activeSelf)
                {
                    // On the switch to shrinking, the timer is seeded from how far the current
                    // scale already is toward zero, times the decrease time, so a partly grown
                    // effect does not pop.
                    if (m_showingStationaryVfx)
                    {
                        m_stationaryVfxScaleTimer = Utils.InverseVector3Lerp(m_initialStationaryVfxScale, Vector3.zero, m_boatStationaryVfx.localScale) * m_stationaryVfxDecreaseScaleTime;
                        m_showingStationaryVfx = false;
                    }
                    m_stationaryVfxScaleTimer += UpdateManager.deltaTime;
                    m_boatStationaryVfx.localScale = Vector3.Lerp(m_initialStationaryVfxScale, Vector3.zero, (m_stationaryVfxScaleTimer / m_stationaryVfxDecreaseScaleTime));
                    // A fully shrunk effect is deactivated, which also stops further shrink steps
                    // until the grow branch reactivates it.
                    if (m_stationaryVfxScaleTimer >= m_stationaryVfxDecreaseScaleTime)
                    {
                        m_boatStationaryVfx.gameObject.SetActive(false);
                    }
                }
            }
            else if (m_boatStationaryVfx.localScale != m_initialStationaryVfxScale)
            {
                if (!m_showingStationaryVfx)
                {
                    m_showingStationaryVfx = true;
                    m_boatStationaryVfx.gameObject.SetActive(true);
                    // The timer is seeded from the current scale before the scale is zeroed, so
                    // the next step's lerp resumes near the earlier size.
                    m_stationaryVfxScaleTimer = Utils.InverseVector3Lerp(Vector3.zero, m_initialStationaryVfxScale, m_boatStationaryVfx.localScale) * m_stationaryVfxIncreaseScaleTime;
                    m_boatStationaryVfx.localScale = Vector3.zero;
                }

                m_stationaryVfxScaleTimer += UpdateManager.deltaTime;

                // Grows linearly over the increase time, then snaps to the exact initial scale so
                // the branch condition above turns false.
                if (m_stationaryVfxScaleTimer < m_stationaryVfxIncreaseScaleTime)
                {
                    m_boatStationaryVfx.localScale = Vector3.Lerp(Vector3.zero, m_initialStationaryVfxScale, (m_stationaryVfxScaleTimer / m_stationaryVfxIncreaseScaleTime));
                }
                else
                {
                    m_boatStationaryVfx.localScale = m_initialStationaryVfxScale;
                }
            }
        }

        /// <summary>
        /// Returns the mount transform for the given player type.
        /// </summary>
        /// <param name="playerType">The player type to get the mount for.</param>
        /// <returns>The mount transform of the player type, or null if it has none.</returns>
        internal Transform GetMountTransform(ATPlayerPawn.PlayerType playerType)
        {
            switch (playerType)
            {
                case ATPlayerPawn.PlayerType.Finn:
                    return m_finnMountTransform;
                case ATPlayerPawn.PlayerType.Jake:
                    return m_jakeMountTransform;
                case ATPlayerPawn.PlayerType.BMO:
                    return m_bmoMountTransform;
                case ATPlayerPawn.PlayerType.Marceline:
                    return m_marcelineMountTransform;
                default:
                    return null;
            }
        }

        internal void RegisterCaptain(ATPlayerPawn captain)
        {
            this.captain = captain;
        }

        /// <summary>
        /// Starts the looping audio events that have non-zero IDs and swaps Jake to the boat model
        /// with its OnBoat trigger. It also selects the boat's audio zone list and subscribes to
        /// game-state changes. Each call adds one subscription, so calls must be paired with
        /// OnExitBoat.
        /// </summary>
        internal void OnEnterBoat()
        {
            onBoat = true;

            if (m_sndBoatVelocityEventID != 0)
            {
                Fabric.EventManager.Instance.PostEvent(m_sndBoatVelocityEventID, EventAction.PlaySound, gameObject);
            }
            if (m_sndWaveHeightEventID != 0)
            {
                Fabric.EventManager.Instance.PostEvent(m_sndWaveHeightEventID, EventAction.PlaySound, gameObject);
            }
            if (m_sndBoatSwayVelocityEventID != 0)
            {
                Fabric.EventManager.Instance.PostEvent(m_sndBoatSwayVelocityEventID, EventAction.PlaySound, gameObject);
            }

            // Jake's models may not exist yet on first entry, so they are resolved here before
            // use.
            if (m_jakeModel == null || m_jakeXModel == null)
            {
                InitJakeModels();
            }

            m_jakeModel.SetActive(false);
            m_jakeXModel.SetActive(true);
            m_jakeXAnimator.SetTrigger(m_animOnBoatID);

            // Marceline's animator is cached once, only if she is in the party; Shoot and
            // OnExitBoat check it for null.
            if (m_marcelineAnimator == null)
            {
                ATPlayerPawn marceline = SelveNexGame.ATInstance.party.marceline;
                if (marceline != null)
                {
                    m_marcelineAnimator = marceline.GetComponent<Animator>();
                }
            }

            MusicSystemController.Instance.ResetMusic();
            AudioEnvironmentZoneManager.Instance.SetCurrentList(AudioZoneIndex);
            SelveNexGame.ATInstance.OnGameStateChanged += OnGameStateChanged;
        }

        /// <summary>
        /// Reverses OnEnterBoat: stops the looping audio events, restores Jake's regular model,
        /// clears fire triggers, clears the zone list and unsubscribes from game-state changes.
        /// </summary>
        internal void OnExitBoat()
        {

            if (m_sndBoatVelocityEventID != 0)
            {
                Fabric.EventManager.Instance.PostEvent(m_sndBoatVelocityEventID, EventAction.StopSound, gameObject);
            }
            if (m_sndWaveHeightEventID != 0)
            {
                Fabric.EventManager.Instance.PostEvent(m_sndWaveHeightEventID, EventAction.StopSound, gameObject);
            }
            if (m_sndBoatSwayVelocityEventID != 0)
            {
                Fabric.EventManager.Instance.PostEvent(m_sndBoatSwayVelocityEventID, EventAction.StopSound, gameObject);
            }

            if (m_jakeModel == null || m_jakeXModel == null)
            {
                InitJakeModels();
            }

            m_jakeModel.SetActive(true);
            m_jakeXModel.SetActive(false);

            // Resetting the fire triggers stops a queued fire animation from playing after leaving
            // the boat.
            if (m_marcelineAnimator != null)
            {
                m_marcelineAnimator.ResetTrigger(m_animBoatFireID);
            }

            m_cannonAnimator.ResetTrigger(m_animBoatFireID);

            // Disables the collider two frames from now rather than at once.
            StartCoroutine(EnableColliderWithDelay(false));

            AudioEnvironmentZoneManager.Instance.ClearZoneList(AudioZoneIndex);
            SelveNexGame.ATInstance.OnGameStateChanged -= OnGameStateChanged;
            onBoat = false;
        }

        /// <summary>
        /// Waits two frames before setting the collider's enabled state.
        /// </summary>
        private IEnumerator EnableColliderWithDelay(bool enable)
        {
            yield return null;
            yield return null;
            m_collider.enabled = enable;
        }

        /// <summary>
        /// Forward speed is measured against the unmodified max, so inside a slowing zone it stays
        /// below 1. Reverse returns a positive fraction; for example, -2 with a max reverse of 4
        /// gives 0.5. A zero speed takes the reverse branch and gives 0, and a zero max also gives
        /// 0.
        /// </summary>
        public float GetNormalizedSpeed()
        {
            if (m_movement.velocity > 0)
            {
                float maxSpeed = m_boatConfiguration.GetMaxSpeed();
                return maxSpeed > 0 ? m_movement.velocity / maxSpeed : 0;
            }
            else
            {
                return m_boatConfiguration.maxReverseSpeed > 0 ? -(m_movement.velocity / m_boatConfiguration.maxReverseSpeed) : 0;
            }

        }

        /// <summary>
        /// Same calculation on a given speed; OnCollisionEnter uses it on the post-impact value
        /// before that value is stored.
        /// </summary>
        private float GetNormalizedSpeed(float velocity)
        {
            if (velocity > 0)
            {
                float maxSpeed = m_boatConfiguration.GetMaxSpeed();
                return maxSpeed > 0 ? velocity / maxSpeed : 0;
            }
            else
            {
                return m_boatConfiguration.maxReverseSpeed > 0 ? -(velocity / m_boatConfiguration.maxReverseSpeed) : 0;
            }

        }

        public bool CanShoot()
        {
            // All three must hold: the cannon is enabled, the cooldown has passed below zero, and
            // the single projectile is ready.
            return m_cannonIsEnabled && m_shootingCoolDownTimer < 0.0f && m_shootingProjectile.CanBeFired();
        }

        public void Shoot()
        {
            m_shootingCoolDownTimer = m_shootingCooldown;
            // Boat speed is added to the muzzle speed. For example, 30 plus 10 gives 40 while
            // moving forward, and reversing lowers it.
            m_shootingProjectile.Fire(m_cannonFiringPosition, m_shootingSpeed + m_movement.velocity, m_shootingMissingTime, gameObject);
            if (m_marcelineAnimator != null)
            {
                m_marcelineAnimator.SetTrigger(m_animBoatFireID);
            }
            m_cannonAnimator.SetTrigger(m_animBoatFireID);
            // A smoke effect is taken from the shared pool at the muzzle and turned to match it.
            BaseObject cannonSmokePro = Singleton<VFXPool>.Instance.GetFromPool(44, m_cannonFiringPosition.position, true);
            cannonSmokePro.transform.rotation = m_cannonFiringPosition.rotation;
            SelveNexGame.ATInstance.tutorial.Trigger(Tutorial.Type.FireCannon);
            if (m_sndBoatCannonFireEventID != 0)
            {
                // The sound is posted on the muzzle object, not the boat.
                Fabric.EventManager.Instance.PostEvent(m_sndBoatCannonFireEventID, EventAction.PlaySound, m_cannonFiringPosition.gameObject);
            }
        }

        public void EnableCannon()
        {
            m_cannonIsEnabled = true;
        }

        public void DisableCannon()
        {
            m_cannonIsEnabled = false;
        }

        public void SetupBMOApp()
        {
            m_bmoNavigationApp.SetupApp();
        }

        public void UpdateBMOApp()
        {
            m_bmoNavigationApp.UpdateApp(UpdateManager.deltaTime);
        }

        public bool IsBMOAppActive()
        {
            return m_bmoNavigationApp.IsActive();
        }

        public void StopBMOApp()
        {
            // Stops the navigation app only when it is active, so repeated calls are harmless.
            if (m_bmoNavigationApp.IsActive())
            {
                m_bmoNavigationApp.StopApp();
            }
        }

        /// <summary>
        /// Optionally saves a checkpoint at the dock, or at the party leader when there is no dock.
        /// It then disables the cannon and resets the steering ramp and stationary-effect state for
        /// a fresh ride. Finally it boards either immediately or through a coroutine one frame
        /// later.
        /// </summary>
        public void Board(ATPlayerPawn playerPawn, bool noFades = false, Dock dock = null, BoatAnchor anchor = null, bool saveCheckpoint = false)
        {
            if (saveCheckpoint && SelveNexGame.ATInstance.party != null && SelveNexGame.ATInstance.party.leader != null && SelveNexGame.ATInstance.party.leader.transform != null)
            {
                SelveNexGame.ATInstance.SaveCheckpointPositionInPlayerProgress(dock != null ? dock.transform : SelveNexGame.ATInstance.party.leader.transform);
            }
            m_cannonIsEnabled = false;

            // Reset max steer speed
            m_toTargetMaxSteerSpeed = m_boatConfiguration.standardSteeringSpeed;
            m_fromTargetMaxSteerSpeed = m_boatConfiguration.standardSteeringSpeed;
            m_increasingMaxSteerSpeed = false;
            m_maxSteerTimer = 0f;
            m_targetMaxSteerTime = 0f;

            m_bumpedWall = false;

            m_stationaryVfxScaleTimer = 0f;
            m_showingStationaryVfx = true;
            m_currentVelocityNrm = 0f;

            SelveNexGame.ATInstance.gameRegion = GameRegion.Ocean;

            if (m_jakeModel == null)
            {
                InitJakeModels();
            }
            // The immediate path does the same animator and collider setup that HandleBoardBoat
            // does on the faded path.
            if (noFades)
            {
                if (SelveNexGame.ATInstance.party.marceline != null)
                {
                    m_cannonAnimator.SetBool(m_animEnabledID, true);
                    m_hatchAnimator.SetBool(m_animEnabledID, true);
                }

                DoBoard(playerPawn, dock, anchor);
                m_collider.enabled = true;
                return;
            }
            StartCoroutine(FadeBoard(playerPawn, dock, anchor));
        }

        private IEnumerator FadeBoard(ATPlayerPawn playerPawn, Dock dock, BoatAnchor anchor)
        {
            // Waits one frame before boarding.
            yield return null;

            DoBoard(playerPawn, dock, anchor);
        }

        private void DoBoard(ATPlayerPawn playerPawn, Dock dock, BoatAnchor anchor)
        {
            // The boat is snapped to the anchor before the party enters, so mounts start at the
            // anchor.
            if (anchor != null)
            {
                transform.position = anchor.transform.position;
                transform.rotation = anchor.transform.rotation;

            }
            // The party enters the boat only when the pawn is not already on one.
            if (!playerPawn.IsOnABoat())
            {
                playerPawn.party.EnterBoat(this);
            }

            // The game completes boarding and then calls HandleBoardBoat. The rigidbody turns
            // non-kinematic so the velocity writes in UpdateMovement move it.
            SelveNexGame.ATInstance.BoardBoat(true, dock, HandleBoardBoat);
            m_rigidbody.isKinematic = false;
        }

        private void HandleBoardBoat()
        {
            // No fade-in for a new game; otherwise fades the camera back in.
            if (!SelveNexGame.ATInstance.playerProgress.newGame)
            {
                StartCoroutine(CameraController.Instance.FadeIn());
            }
            // Cannon and hatch open only when Marceline is in the party.
            if (SelveNexGame.ATInstance.party.marceline != null)
            {
                m_cannonAnimator.SetBool(m_animEnabledID, true);
                m_hatchAnimator.SetBool(m_animEnabledID, true);
            }
            m_collider.enabled = true;
        }

        /// <summary>
        /// Returns false when every seat is taken. Otherwise it fills the lowest free slot with a
        /// new instance of the first prefab whose SubPassengerType matches, removes the land
        /// passenger and mounts the new one. With no matching prefab, an error is logged and
        /// nothing is placed.
        /// </summary>
        public bool AddPassenger(SidequestPassengerPickup passenger)
        {
            if (m_numberOfPassengers >= m_passengerMountTransforms.Length)
            {
                return false;
            }


            int firstFreeIndex = -1;
            int passengersLength = m_passengerMountTransforms.Length;
            for (int i = 0; i < passengersLength; i++)
            {
                if (m_passengers[i] == null)
                {
                    firstFreeIndex = i;
                    break;
                }
            }

            if (firstFreeIndex < 0)
            {
                return false;
            }

            SidequestPassengerDropoff dropOff = null;
            for (int i = 0; i < m_passengerPrefabs.Length; i++)
            {
                if (m_passengerPrefabs[i].SubPassengerType == passenger.SubPassengerType)
                {
                    dropOff = Instantiate(m_passengerPrefabs[i]);
                    break;
                }
            }

            if (dropOff != null)
            {
                m_passengers[firstFreeIndex] = dropOff;
                m_numberOfPassengers++;
                passenger.RemoveFromLand();
                m_passengers[firstFreeIndex].PutOnBoat(m_passengerMountTransforms[firstFreeIndex]);
            }
            else
            {
                Debug.LogError("Error while trying to AddPassenger " + passenger.PassengerType + " subtype " + passenger.SubPassengerType, passenger);
            }
            return true;
        }

        /// <summary>
        /// Rewrites the saved list from the occupied slots in slot order, so gaps collapse. For
        /// example, slots [A, empty, B] are saved as [A, B].
        /// </summary>
        public void SavePassengerData()
        {
            PlayerProgress playerProgress = SelveNexGame.ATInstance.playerProgress;
            playerProgress.boatPassengers.Clear();
            for (int i = 0; i < m_passengers.Length; i++)
            {
                if (m_passengers[i] != null)
                {
                    playerProgress.boatPassengers.Add(m_passengers[i].SubPassengerType);
                }
            }
        }

        /// <summary>
        /// Rebuilds the passengers from the saved list into consecutive slots from 0. A list longer
        /// than the slot count is rejected with an error, leaving the slots untouched and the count
        /// at 0.
        /// </summary>
        public void LoadPassengers()
        {
            List<SubPassengerType> serializedPassengers = SelveNexGame.ATInstance.playerProgress.boatPassengers;

            m_numberOfPassengers = 0;
            if (serializedPassengers.Count > m_passengers.Length)
            {
                Debug.LogError("Wrong number of passengers loaded");
                return;
            }

            //clear
            for (int i = 0; i < m_passengers.Length; i++)
            {
                m_passengers[i] = null;
            }

            for (int i = 0; i < serializedPassengers.Count; i++)
            {
                SidequestPassengerDropoff dropOff = null;
                for (int j = 0; j < m_passengerPrefabs.Length; j++)
                {
                    if (m_passengerPrefabs[j].SubPassengerType == serializedPassengers[i])
                    {
                        dropOff = Instantiate(m_passengerPrefabs[j]);
                        break;
                    }
                }

                // A saved type with no matching prefab is skipped without taking a slot, so later
                // passengers move up.
                if (dropOff != null)
                {
                    m_passengers[m_numberOfPassengers] = dropOff;
                    m_passengers[m_numberOfPassengers].PutOnBoat(m_passengerMountTransforms[m_numberOfPassengers]);
                    m_numberOfPassengers++;
                }
            }
        }

        /// <summary>
        /// Find if the current passenger in the passenger objects is the type we are looking
        /// </summary>
        public bool HasPassengers(PassengerType passengerType)
        {
            int passengersLength = m_passengerMountTransforms.Length;
            for (int i = 0; i < passengersLength; i++)
            {
                if (m_passengers[i] != null && m_passengers[i].PassengerType == passengerType)
                {
                    return true;
                }
            }
            return false;
        }

        public void DropOffPassengers(SidequestPassengerDropoffManager dropOffManager, PassengerType passengerType, Objective acceptedObjective, Transform dropOffPoint, Transform anchor)
        {
            StartCoroutine(FadeDropOffPassengers(dropOffManager, passengerType, acceptedObjective, dropOffPoint, anchor));
        }

        /// <summary>
        /// The camera fades out before the drop-off. Exceptions are logged inside the try so the
        /// fade-in after it still runs.
        /// </summary>
        private IEnumerator FadeDropOffPassengers(SidequestPassengerDropoffManager dropOffManager, PassengerType passengerType, Objective acceptedObjective, Transform dropOffPoint, Transform boatAnchor)
        {
            yield return CameraController.Instance.FadeOut();
            try
            {
                DoDropOff(dropOffManager, passengerType, acceptedObjective, dropOffPoint, boatAnchor);
            }
            catch (System.Exception e)
            {
                Debug.LogError("Exception while disembarking: " + e.Message + "\n\n" + e.StackTrace);
            }

            yield return CameraController.Instance.FadeIn();
        }

        /// <summary>
        /// Stops the boat at the anchor, then removes every passenger of the given type. Each one
        /// is handed to the manager by subtype if a manager is given, destroyed, and its slot
        /// freed. The objective advances by the number removed.
        /// </summary>
        private void DoDropOff(SidequestPassengerDropoffManager dropOffManager, PassengerType passengerType, Objective acceptedObjective, Transform dropOffPoint, Transform boatAnchor)
        {
            Stop();
            transform.position = boatAnchor.position;
            transform.rotation = boatAnchor.rotation;

            int passengersLength = m_passengerMountTransforms.Length;
            int numDroppedOffPassengers = 0;
            for (int i = 0; i < passengersLength; i++)
            {
                if (m_passengers[i] != null && m_passengers[i].PassengerType == passengerType)
                {
                    if (dropOffManager != null)
                    {
                        dropOffManager.AddToLand(m_passengers[i].SubPassengerType);
                    }

                    DestroyObject(m_passengers[i].gameObject);
                    m_passengers[i] = null;
                    numDroppedOffPassengers++;
                    m_numberOfPassengers--;
                }
            }

            // The objective is not touched when no passenger matched.
            if (numDroppedOffPassengers > 0)
            {
                SelveNexGame.ATInstance.playerProgress.questLog.UpdateObjective(acceptedObjective, numDroppedOffPassengers);
            }
        }

        public void Disembark(Dock dock, BoatAnchor boatAnchor)
        {
            // The cannon is disabled at once, before the one-frame wait in FadeDisembark.
            m_cannonIsEnabled = false;
            StartCoroutine(FadeDisembark(dock, boatAnchor.transform));
        }

        private IEnumerator FadeDisembark(Dock dock, Transform boatAnchor)
        {
            // Cannon and hatch close first, and disembarking waits one frame. Any exception from
            // the dock is logged instead of ending the coroutine unhandled.
            m_cannonAnimator.SetBool(m_animEnabledID, false);
            m_hatchAnimator.SetBool(m_animEnabledID, false);
            yield return null;
            try
            {
                Transform dockTransform = dock.transform;
                DoDisembark(dockTransform.position, dockTransform.rotation, dock, boatAnchor, true);
            }
            catch (System.Exception e)
            {
                Debug.LogError("Exception while disembarking: " + e.Message + "\n\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// A disembark without a dock; since the dock is null, the camera always fades back in.
        /// </summary>
        internal void DoDisembark(Vector3 position, Quaternion rotation, Transform boatAnchor, bool savePosition = false)
        {
            DoDisembark(position, rotation, null, boatAnchor, savePosition);
        }

        /// <summary>
        /// Stops the boat, then lets the game run the exit. In the callback, the party leaves at
        /// the given pose, the boat turns kinematic and is parked at the anchor, and the bow wave
        /// returns to idle. The stationary effect is then shown at full size under the boat, the
        /// navigation app is stopped, and the checkpoint is saved if requested.
        /// </summary>
        internal void DoDisembark(Vector3 position, Quaternion rotation, Dock dock, Transform boatAnchor, bool savePosition = false)
        {
            Stop();

            SelveNexGame game = SelveNexGame.ATInstance;

            game.BoardBoat(false, dock, () =>
            {
                OnExitBoat();
                captain.party.ExitBoat(position, rotation);
                m_rigidbody.isKinematic = true;
                transform.position = boatAnchor.position;
                transform.rotation = boatAnchor.rotation;
                m_bowWaveRenderer.material.SetFloat(m_rightControlID, 1.0f);
                m_bowWaveRenderer.material.SetFloat(m_leftControlID, 1.0f);
                m_boatStationaryVfx.gameObject.SetActive(true);
                m_boatStationaryVfx.localScale = m_initialStationaryVfxScale;
                m_boatStationaryVfx.position = transform.position;
                m_boatStationaryVfx.localEulerAngles = new Vector3(0.0f, transform.localEulerAngles.y, 0.0f);

                StopBMOApp();
                Party party = game.party;
                if (savePosition && party != null && party.leader != null && party.leader.transform != null)
                {
                    game.SaveCheckpointPositionInPlayerProgress(party.leader.transform);
                }
                // The fade-in is left to the dock when it reports it should not fade.
                if (dock == null || dock.ShouldFadeIn())
                {
                    StartCoroutine(CameraController.Instance.FadeIn());
                }
            });
        }

        /// <summary>
        /// Appends until the array is full. After that, the write index resets to 0 and slot 0 is
        /// overwritten. The count is capped at MaxSeaLootReachable, and the catch prompt is then
        /// refreshed.
        /// </summary>
        internal void AddLootForJake(SeaLoot seaLoot)
        {
            if (m_seaLootAddIndex < MaxSeaLootReachable)
            {
                m_seaLootReachable[m_seaLootAddIndex] = seaLoot;
                m_seaLootAddIndex++;
            }
            else
            {
                m_seaLootAddIndex = 0;
                m_seaLootReachable[m_seaLootAddIndex] = seaLoot;
            }
            if (m_numSeaLootAccessible < MaxSeaLootReachable)
            {
                m_numSeaLootAccessible++;
            }

            CheckShowUICatchLootInteraction();
        }

        /// <summary>
        /// Each entry that matches the given loot is removed by shifting later entries left and
        /// clearing the last slot, and the write index moves back by one. The count drops by one
        /// per call, and the prompt is refreshed.
        /// </summary>
        internal void RemoveLootForJake(SeaLoot seaLoot)
        {
            for (int i = 0; i < MaxSeaLootReachable; i++)
            {
                if (m_seaLootReachable[i] == seaLoot)
                {
                    for (int j = i; j < MaxSeaLootReachable - 1; j++)
                    {
                        m_seaLootReachable[j] = m_seaLootReachable[j + 1];
                    }
                    m_seaLootReachable[MaxSeaLootReachable - 1] = null;
                    if (m_seaLootAddIndex > 0)
                    {
                        m_seaLootAddIndex--;
                    }
                }
            }
            if (m_numSeaLootAccessible > 0)
            {
                m_numSeaLootAccessible--;
            }
            CheckShowUICatchLootInteraction();
        }

        /// <summary>
        /// Returns the non-null loot nearest to Jake's seat by squared distance, or null when there
        /// is none.
        /// </summary>
        public SeaLoot SelectJakeLootCatch()
        {
            float closestDistSqr = float.MaxValue;
            SeaLoot closestSeaLoot = null;
            for (int i = 0; i < m_seaLootReachable.Length; i++)
            {
                SeaLoot seaLoot = m_seaLootReachable[i];
                if (seaLoot != null)
                {
                    float distSqr = Vector3.SqrMagnitude(seaLoot.transform.position - m_jakeMountTransform.position);
                    if (distSqr < closestDistSqr)
                    {
                        closestSeaLoot = seaLoot;
                        closestDistSqr = distSqr;
                    }
                }
            }
            return closestSeaLoot;
        }

        public bool CanBoatJakeCatchLoot()
        {
            // Needs Jake's controller to be cached and no catch to be in progress; isBoatCatching
            // stays set until EndFishGrabJake.
            return m_jakePlayer != null && !m_jakePlayer.isBoatCatching && m_seaLootReachable.Length > 0;
        }

        public void JakeCatchLoot()
        {
            // The chosen loot is kept for the later animation steps; with nothing in reach, no
            // grab starts.
            m_selectedloot = SelectJakeLootCatch();
            if (m_selectedloot != null)
            {
                StartHandFishGrab();
            }
        }

        /// <summary>
        /// Shows the prompt when the count rises above zero and hides it when it reaches zero. The
        /// flag stops the prompt being shown or hidden twice in a row.
        /// </summary>
        private void CheckShowUICatchLootInteraction()
        {
            if (m_showCatchLootUIInteraction)
            {
                if (m_numSeaLootAccessible == 0)
                {
                    InGameUI.Instance.ExplorationHUD.HidePrompt(false);
                    m_showCatchLootUIInteraction = false;
                }
            }
            else
            {
                if (m_numSeaLootAccessible > 0)
                {
                    InGameUI.Instance.ExplorationHUD.ShowPrompt(m_promptCatchText, Prompt.Button.Ability, null);
                    m_showCatchLootUIInteraction = true;
                }
            }
        }

        /// <summary>
        /// Entering battle shows the regular Jake model. Returning to the boat state from battle or
        /// training switches back to the boat model.
        /// </summary>
        private void OnGameStateChanged(InGameState newState, InGameState oldState)
        {
            if (newState == InGameState.Battle)
            {
                SwitchJakeModelForBattle(true);
            }
            else if (oldState == InGameState.Battle || oldState == InGameState.Training)
            {
                if (newState == InGameState.Boat)
                {
                    SwitchJakeModelForBattle(false);
                }
            }
        }

        internal void SwitchJakeModelForBattle(bool enterBattle)
        {
            if (enterBattle)
            {
                m_jakeModel.SetActive(true);
                m_jakeXModel.SetActive(false);
            }
            else
            {
                m_jakeModel.SetActive(false);
                m_jakeXModel.SetActive(true);
                // Re-triggers OnBoat so the boat model plays its seated animation after being
                // reactivated.
                m_jakeXAnimator.SetTrigger(m_animOnBoatID);
            }
        }

        private void StartHandFishGrab()
        {
            // Nothing starts until Jake's controller is cached. The flag set here blocks another
            // catch until EndFishGrabJake clears it.
            if (m_jakePlayer != null)
            {
                m_jakeXAnimator.SetBool(m_animFishID, true);
                m_jakePlayer.isBoatCatching = true;
            }
        }

        /// <summary>
        /// Detaches the hand, places it at the selected loot and plays the grab. The loot is taken
        /// off the reachable list so it cannot be chosen again, which means a loot must have been
        /// selected first.
        /// </summary>
        public void ActivateFishingHand()
        {
            if (m_jakeFishHand != null)
            {
                m_jakeFishHand.SetActive(true);
                m_jakeFishHand.transform.parent = null;
                m_jakeFishHand.transform.position = m_selectedloot.transform.position;
                m_jakeFishHand.GetComponent<Animator>().SetTrigger(m_grabFishID);

                RemoveLootForJake(m_selectedloot);
                SelveNexGame.ATInstance.tutorial.Trigger(Tutorial.Type.CollectItemsFromWater);
            }
        }

        internal void FishGrab()
        {
            // Catches the loot only if it is still active and enabled when the grab moment is
            // reached.
            if (m_selectedloot != null && m_selectedloot.isActiveAndEnabled)
            {
                m_selectedloot.Catch();
            }
        }

        /// <summary>
        /// Clears the fishing pose if a catch is in progress, then puts the hand back under the
        /// boat and hides it.
        /// </summary>
        internal void EndFishGrabHand()
        {
            if (m_jakePlayer != null && m_jakePlayer.isBoatCatching)
            {
                m_jakeXAnimator.SetBool(m_animFishID, false);
            }
            if (m_jakeFishHand != null)
            {
                m_jakeFishHand.transform.parent = transform;
                m_jakeFishHand.transform.position = Vector3.zero;
                m_jakeFishHand.SetActive(false);
            }
        }

        internal void EndFishGrabJake()
        {
            // Clears the catch flag, which allows the next catch; Jake's controller must already
            // be cached.
            m_jakePlayer.isBoatCatching = false;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // The detached stationary effect follows the boat's enabled state by hand, as in
            // OnEnable below.
            m_boatStationaryVfx.gameObject.SetActive(false);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_boatStationaryVfx.gameObject.SetActive(true);
        }

        protected override void OnDestroy()
        {
            // Unregisters only while the update manager still exists.
            if (Singleton<UpdateManager>.HasInstance)
            {
                UpdateManager.Instance.UnregisterFixedUpdate(this);
                UpdateManager.Instance.UnregisterLateUpdate(this);
            }
            base.OnDestroy();
            // Unsubscribes from game, progress and quest events only while the game singleton
            // exists, and touches the quest log only when progress and its quest log are present.
            if (Singleton<Game>.HasInstance)
            {
                SelveNexGame.ATInstance.playerProgress.OnLoadComplete -= HandlePlayerProgressLoaded;
                SelveNexGame.ATInstance.OnGameStateChanged -= OnGameStateChanged;
                if (SelveNexGame.ATInstance.playerProgress != null && SelveNexGame.ATInstance.playerProgress.questLog != null)
                {
                    SelveNexGame.ATInstance.playerProgress.questLog.DeregisterQuestStatusChangedNotification(m_showPrincessBubblegumAfterQuest, OnQuestStatusChanged);
                    SelveNexGame.ATInstance.playerProgress.questLog.DeregisterQuestStatusChangedNotification(m_hidePrincessBubblegumAfterQuest, OnQuestStatusChanged);
                }
            }
        }
    }
}
