/*
 * Moves a follow camera around the player on every late update, and also runs screen fades, shake
 * offsets and two on-screen connection messages. Awake registers the singleton for late updates,
 * and Start hands HandlePlayerChanged to the game, which sets the target transform and its player
 * controller. Each DoLateUpdate runs AdjustHeight while the game is in the InGame state, easing a
 * smoothed target height and the temporary offset and angle, then runs SmartCamera. SmartCamera
 * rebuilds the rotation and position from a pivot above the target, the look input and the blend
 * value m_currentCameraPosition, pulls the camera in front of walls and lifts it off the ground.
 * FadeOut and FadeIn are coroutines that share the isFaded flag and wait while fading is locked.
 */
namespace Sellaren
{
    using System;
    using System.Collections;
    using TinyTween;
    using UnityEngine;
    using UnityEngine.Serialization;

    /// <summary>
    /// Controller for camera movements and parameters.
    /// </summary>
    public class CameraController : Singleton<CameraController>, ILateUpdateObject
    {
        #region attributes

        [SerializeField]
        protected Camera mainCamera = null;

        /// <summary>
        /// The following variables are part of a mix of singleton and dependency injection.
        /// The Game can inject the correct components, but things like the debug/title scenes can use the default.
        /// </summary>
        public Transform Camera { get; private set; }
        /// <summary>
        /// Reads m_target, which HandlePlayerChanged, SetTarget and SetTargetForceCameraRecenter
        /// replace.
        /// </summary>
        public Transform Target { get { return m_target; } }

        public Vector3 LookAtPoint { get; private set; }
        public Vector3 LookAtPrimaryPoint { get; private set; }
        public Vector3 LookAtSpecialPoint { get; private set; }
        public Vector3 GroundPoint { get; private set; }
        public Vector3 WallPoint { get; private set; }

        /// <summary>
        /// HandlePlayerChanged sets this to Default when a player pawn arrives.
        /// </summary>
        public CameraLookAt LookAtType { get; private set; }
        public IDestructible CurrentTarget { get; private set; }
        public IDestructible CurrentPrimaryTarget { get; private set; }
        public IDestructible CurrentSpecialTarget { get; private set; }


        /// <summary>
        /// While this is null, AdjustHeight skips its positioning and SmartCamera returns at once,
        /// so the camera stays where it was.
        /// </summary>
        protected Transform m_target;

        /// <summary>
        /// The following values control how the camera follows the player.
        /// </summary>
        [Header("Manipulation")]
        [FormerlySerializedAs("_offset")]
        [SerializeField]
        protected Vector3 m_offset;                         // Y offset value.

        private PlayerController m_targetController;        // Controller attached to m_target.

        /// <summary>
        /// SmartCamera subtracts this from the pivot-to-hit distance: a wall 3 units from the pivot
        /// with a buffer of 0.2 leaves the camera 2.8 units out.
        /// </summary>
        [Tooltip("Distance between the camera and the collision point when hitting things like walls.")]
        [SerializeField]
        private float m_collisionBufferDistance;            // Collision distance buffer.

        /// <summary>
        /// AdjustHeight restarts the height tween once the target's y is at least this far from
        /// m_currentTargetHeight; with 0.5, a 0.3 rise changes nothing.
        /// </summary>
        [Space]
        [SerializeField]
        private float m_heightDeadZone;                     // Player height delta considered acceptable.

        /// <summary>
        /// Passed as the duration of the cubic ease-out tween that UpdateTargetHeight starts.
        /// </summary>
        [SerializeField]
        private float m_heightAdjustTime;                   // Duration of the player height adjust tween.

        /// <summary>
        /// m_currentTargetHeight is the goal of m_heightTweener, and m_activeTargetHeight is the
        /// eased value it yields, which AdjustHeight uses as the y of its rotation center.
        /// </summary>
        private float m_currentTargetHeight;                // Most recent registered height of the player.
        private float m_activeTargetHeight;                 // Current update player height.

        private TinyTween.FloatTween m_heightTweener = new TinyTween.FloatTween();

        /// <summary>
        /// The target values record the last SetTempOffset request. The current values are what
        /// AdjustHeight applies: they are set at once for a speed of zero or less, or stepped by
        /// the two tweens below.
        /// </summary>
        private Vector3 m_targetTempOffset;                 // Most recently requested temp offset.
        private Vector3 m_currentTempOffset = Vector3.zero; // Current temp offset being applied.
        private float m_targetTempAngle;
        private float m_currentTempAngle;

        /// <summary>
        /// SetTempOffset starts both tweens together with the same duration, and AdjustHeight
        /// advances both in the same frame.
        /// </summary>
        public TinyTween.Vector3Tween m_tempHeightTweener = new TinyTween.Vector3Tween();
        public TinyTween.FloatTween m_tempAngleTweener = new TinyTween.FloatTween();

        [SerializeField]
        private LayerMask _lookAtMask;

        public RaycastHit LookAtHit;
        public RaycastHit LookAtPrimaryHit;
        public RaycastHit LookAtSpecialHit;
        public RaycastHit GroundHit;
        public RaycastHit WallHit;

        [SerializeField]
        private GameObject m_noControllerMessage = null;

        [SerializeField]
        private GameObject m_noCarrierDataConnectionMessage = null;

        /// <summary>
        /// Seconds left before the carrier data message hides itself; -1 means no countdown.
        /// DoUpdate counts it down with unscaled time, so it keeps running while Time.timeScale is
        /// zero.
        /// </summary>
        private float m_hideNCDCCountdown = -1.0f;

        [SerializeField]
        private float m_noCarrierDataConnectionDuration = 10.0f;

        // Fade in/out properties.
        [NonSerialized]
        public bool isFaded = true;
        /// <summary>
        /// Fetched in Awake; isFadedIn, isFadedOut, ResetFade and both fade coroutines read it.
        /// </summary>
        private ScreenFader m_screenFader = null;
        public bool isFadedIn { get { return m_screenFader.isFadedIn; } }
        public bool isFadedOut { get { return m_screenFader.isFadedOut; } }

        /// <summary>
        /// AdjustHeight invokes this in each frame in which a temporary offset or angle tween is
        /// running.
        /// </summary>
        public delegate void HandleCameraOffsetChanged();
        public HandleCameraOffsetChanged OnCameraOffsetChanged;

        /// <summary>
        /// Raised from HandlePlayerChanged once a player pawn is set.
        /// </summary>
        public event Action OnCameraDoneInitializing;
        public delegate void OnFade();
        /// <summary>
        /// One-shot: FadeOut invokes it and then clears it, so a listener has to be added again for
        /// each fade.
        /// </summary>
        public OnFade OnFadedOut;

        private InputManager m_input;

        [SerializeField]
        private bool m_snapOnInitialSpawn = true;

        /// <summary>
        /// Bit mask used for both raycasts in SmartCamera; if the Default layer is index 0, the
        /// mask is 1 &lt;&lt; 0 = 1.
        /// </summary>
        private int m_wallLayer;

        /// <summary>
        /// Shared hit buffer for RaycastNonAlloc; it holds at most 10 hits, and further hits are
        /// not reported.
        /// </summary>
        RaycastHit[] m_hitInfo = new RaycastHit[10];

        /// <summary>
        /// When true, CameraParameters scales height by overrideCameraHeightValue and distance by
        /// overrideCameraDistanceValue; a height range of 2 to 6 with a value of 0.5 becomes 1 to
        /// 3.
        /// </summary>
        [NonSerialized]
        public bool overrideCameraDistance = false;

        [NonSerialized]
        public float overrideCameraHeightValue = 1.0f;
        [NonSerialized]
        public float overrideCameraDistanceValue = 1.0f;

        /// <summary>
        /// While true, FadeOut and FadeIn wait frame by frame before doing anything.
        /// </summary>
        private bool m_fadingLocked = false;

        /// <summary>
        /// True from the start of either fade coroutine until it ends, including the frames spent
        /// waiting on the lock.
        /// </summary>
        public bool isFading
        {
            get { return m_isFading; }
        }

        [SerializeField]
        protected CameraParameters m_cameraParameters;

        /// <summary>
        /// Set to the serialized m_cameraParameters in Awake; every distance, height and angle
        /// lookup reads this copy.
        /// </summary>
        protected CameraParameters m_activeCameraParameters;
        [SerializeField]
        protected DynamicCameraParameters m_DefaultDynamicCameraParameters;

        /// <summary>
        /// Blend value between the min and max of distance, height and angle. It starts at
        /// InitialPosition, vertical look input moves it, and it is clamped to 0 to 1.
        /// </summary>
        protected float m_currentCameraPosition = 0.0f;
        /// <summary>
        /// Horizontal yaw in degrees, kept between -360 and 360 by ClampAngle.
        /// </summary>
        protected float m_currentRotationHorizontal = 0.0f;
        /// <summary>
        /// Extra pitch damped toward zero every frame; the velocity below is the SmoothDamp state
        /// for it.
        /// </summary>
        private float m_currentRotationVertical = 0.0f;
        private float m_currentRotationVelocity = 0.0f;

        /// <summary>
        /// Length of the downward ray from the camera, and the height above the ground hit that the
        /// camera is lifted to.
        /// </summary>
        [SerializeField]
        private float m_minGroundDistance = .5f;

        /// <summary>
        /// m_verticalPosition lies on the world up axis through the origin, at the target's height
        /// plus the camera height, and m_planarPosition is the target flattened onto the horizontal
        /// plane; their sum is the pivot SmartCamera orbits.
        /// </summary>
        protected Vector3 m_verticalPosition = Vector3.zero;
        private Vector3 m_currentDampVelocity;

        protected Vector3 m_planarPosition = Vector3.zero;
        private Vector3 m_planarDampVelocity;
        /// <summary>
        /// SetPlanarDamping changes this and resets m_planarDampVelocity with it.
        /// </summary>
        private bool m_planarDamping = false;

        /// <summary>
        /// Both shake offsets are added to the camera position at the very end of SmartCamera.
        /// </summary>
        private Vector3 m_cameraShakePosition;
        private Vector3 m_constantShakePosition;
        /// <summary>
        /// Handle of the running CameraShake coroutine, so Shake and StopShake can stop it.
        /// </summary>
        private IEnumerator m_shakeCoroutine;

        /// <summary>
        /// Raised by ConstantShake(float) and used by the ConstantShake coroutine as the radius for
        /// its random goals.
        /// </summary>
        private float m_currentShakeMagnitude;

        #endregion

        #region initialization

        protected override void Awake()
        {
            base.Awake();

            // Only the object that is the singleton instance after base.Awake goes on to register
            // and initialize; any other copy returns with these fields unset.
            if (Instance != this)
            {
                return;
            }

            // OnDestroy removes this registration again.
            UpdateManager.Instance.RegisterLateUpdate(this);

            // NameToLayer gives a layer index, and shifting 1 by it turns the index into the
            // one-bit mask that the raycasts expect.
            m_wallLayer = 1 << LayerMask.NameToLayer("Default");

            m_activeCameraParameters = m_cameraParameters;

            transform = GetComponent<Transform>();
            // ScreenFader must be on the same GameObject, since every fade member reads this
            // reference.
            m_screenFader = GetComponent<ScreenFader>();
        }

        protected override void OnDestroy()
        {
            // Unregisters from both the update manager and the game's player callback, undoing
            // Awake and Start, except while the application quits.
            if (!Game.applicationIsQuitting)
            {
                UpdateManager.Instance.UnregisterLateUpdate(this);
                Game.Instance.UnRegisterFromGetPlayer(HandlePlayerChanged);
            }

            base.OnDestroy();
        }

        /// <summary>
        /// Get some initial values for the camera and player.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            m_input = Game.Instance.inputManager;
            if (Camera)
            {
                Camera.GetComponent<UnityEngine.Camera>().clearFlags = CameraClearFlags.Skybox;
            }

            // Hands HandlePlayerChanged to the game; OnDestroy removes it with
            // UnRegisterFromGetPlayer.
            Game.Instance.GetPlayer(HandlePlayerChanged);

            // Starts the blend at InitialPosition, 0.3 unless set otherwise.
            m_currentCameraPosition = m_activeCameraParameters.InitialPosition;

            var newHeight = m_activeCameraParameters.GetCurrentCameraHeight(m_currentCameraPosition);
            // With a controller already known, places the vertical pivot on the line through the
            // origin along the controller's up: with up (0,1,0), target y 2 and height 3, it lands
            // at (0,5,0).
            if (m_targetController != null)
            {
                m_verticalPosition = Utils.ProjectPointOnLine(Vector3.zero, m_targetController.up, m_target.position + newHeight * m_targetController.up);
            }
        }

        public void OnStartMenu()
        {
            // A speed of 0 makes SetTempOffset clear the offset and angle at once, without a
            // tween.
            SetTempOffset(Vector3.zero, 0, 0);
        }

        public void OnRestartLevel()
        {
            SetTempOffset(Vector3.zero, 0, 0);
        }

        #endregion

        public Vector3 GetLookAtForCharacter()
        {
            return LookAtPoint;
        }

        #region subscription handlers

        protected virtual void HandlePlayerChanged(Pawn pawn)
        {
            m_target = pawn != null ? pawn.transform : null;
            // Any non-null pawn must be a PlayerPawn, or this cast throws; a null pawn stays null.
            var player = (PlayerPawn)pawn;

            if (m_snapOnInitialSpawn && m_target != null)
            {
                // Jumps straight to the target plus m_offset instead of easing toward it.
                transform.position = m_target.position + m_offset;
            }
            m_targetController = player != null ? player.GetController() : null;


            // Resetting both heights to the pawn's y makes UpdateTargetHeight see no difference,
            // so no height tween is left pending from an earlier target.
            if (player)
            {
                m_activeTargetHeight = m_currentTargetHeight = m_target.position.y;
                UpdateTargetHeight();

                LookAtType = CameraLookAt.Default;
                if (OnCameraDoneInitializing != null)
                    OnCameraDoneInitializing();
            }
        }

        /// <summary>
        /// With instant false, only the target changes and later updates move the camera. With
        /// instant true, the heights are reset and the camera is placed at the target plus m_offset
        /// with the target's rotation, which needs a non-null target.
        /// </summary>
        public virtual void SetTarget(Transform target, bool instant = false)
        {
            m_target = target;

            if (instant)
            {
                m_activeTargetHeight = m_currentTargetHeight = m_target.position.y;
                Vector3 position = m_target.position;
                position.y = m_activeTargetHeight;
                transform.position = position + m_offset;

                transform.rotation = m_target.rotation;
            }
        }

        public void SetTargetForceCameraRecenter(Transform target)
        {
            m_target = target;
            // Turns the yaw by the flat angle between the camera's forward and the target's
            // forward, so the next SmartCamera faces the way the target faces.
            m_currentRotationHorizontal = CalculateTargetAngle();
            UpdateTargetHeight();

            var newHeight = m_activeCameraParameters.GetCurrentCameraHeight(m_currentCameraPosition);
            // Uses world up here, where Start used the controller's up.
            m_verticalPosition = Utils.ProjectPointOnLine(Vector3.zero, Vector3.up, target.position + newHeight * Vector3.up);
        }

        private void UpdateTargetHeight()
        {
            // Records the target's y as the new goal and starts a tween from the active height
            // only when the two differ by more than 0.1: from 2.0, a new height of 2.05 starts
            // nothing, but 2.5 eases from 2.0 to 2.5. Needs a non-null m_target.
            m_currentTargetHeight = m_target.position.y;
            if (Mathf.Abs(m_currentTargetHeight - m_activeTargetHeight) > 0.1f)
            {
                m_heightTweener.Start(m_activeTargetHeight, m_currentTargetHeight, m_heightAdjustTime, TinyTween.ScaleFuncs.CubicEaseOut);
            }
        }

        private void AdjustHeight()
        {
            // While the controller reports MaintainingGround, the goal follows the target every
            // frame; otherwise only a change of at least m_heightDeadZone updates it.
            if (m_targetController != null && m_targetController.MaintainingGround())
            {
                UpdateTargetHeight();
            }

            if (m_target != null)
            {
                float heightDelta = Mathf.Abs(m_target.position.y - m_currentTargetHeight);

                if (heightDelta >= m_heightDeadZone)
                {
                    UpdateTargetHeight();
                }

                // Advances the height tween by the frame time, and the active height takes its
                // eased value.
                if (m_heightTweener.State == TinyTween.TweenState.Running)
                {
                    m_heightTweener.Update(UpdateManager.deltaTime);
                    m_activeTargetHeight = m_heightTweener.CurrentValue;
                }

                bool updateOffset = false;

                if (m_tempHeightTweener.State == TinyTween.TweenState.Running)
                {
                    m_tempHeightTweener.Update(UpdateManager.deltaTime);
                    m_currentTempOffset = m_tempHeightTweener.CurrentValue;

                    updateOffset = true;
                }

                // The rotation center sits at the target's x and z at the eased height, not at the
                // target's own y.
                Vector3 center = m_target.position;
                center.y = m_activeTargetHeight;

                // Undoes last frame's temporary angle about the center before the angle tween
                // advances; the rotation at the end reapplies the new angle, so the orbit reflects
                // only the current angle.
                transform.RotateAround(center, Vector3.up, -m_currentTempAngle);

                if (m_tempAngleTweener.State == TinyTween.TweenState.Running)
                {
                    m_tempAngleTweener.Update(UpdateManager.deltaTime);
                    m_currentTempAngle = m_tempAngleTweener.CurrentValue;

                    updateOffset = true;
                }

                // The event fires only in frames in which a temporary tween ran.
                if (updateOffset && OnCameraOffsetChanged != null)
                {
                    OnCameraOffsetChanged.Invoke();
                }

                Vector3 shakeOffset = Vector3.zero;

                transform.position = center + m_offset + m_currentTempOffset + shakeOffset;
                transform.RotateAround(center, Vector3.up, m_currentTempAngle);
            }
        }
        #endregion

        public void SetTempOffset(Vector3 tempOffset, float tempAngle, float speed)
        {
            m_targetTempOffset = tempOffset;
            m_targetTempAngle = tempAngle;

            // A speed of zero or less applies the offset and angle at once. Otherwise speed is the
            // duration of both cubic ease-in-out tweens, which start from the current values and
            // are advanced by AdjustHeight.
            if (speed <= 0.0f)
            {
                m_currentTempOffset = tempOffset;
                m_currentTempAngle = tempAngle;
            }
            else
            {
                m_tempHeightTweener.Start(m_currentTempOffset, m_targetTempOffset, speed, ScaleFuncs.CubicEaseInOut);
                m_tempAngleTweener.Start(m_currentTempAngle, m_targetTempAngle, speed, ScaleFuncs.CubicEaseInOut);
            }
        }

        #region manipulation

        /// <summary>
        /// Runs only the message countdown; camera movement happens in DoLateUpdate.
        /// </summary>
        public override void DoUpdate()
        {
            // Track the no carrier data connection message countdown.
            if (m_hideNCDCCountdown > 0.0f)
            {
                m_hideNCDCCountdown -= Time.unscaledDeltaTime;

                // When the countdown crosses zero it is set back to -1 and the message is hidden.
                if (m_hideNCDCCountdown <= 0.0f)
                {
                    m_hideNCDCCountdown = -1;
                    ActivateNoCarrierDataConnectionMessage(false);
                }
            }
        }

        /// <summary>
        /// Perform updates to the active target and update camera rotatation.
        /// </summary>
        public void DoLateUpdate()
        {
            // AdjustHeight runs only in the InGame state, while SmartCamera runs on every late
            // update.
            if (Game.Instance.gameState == Game.State.InGame)
            {
                AdjustHeight();
            }

            SmartCamera();
        }

        /// <summary> 
        /// Show or hide the message telling players that no controller is attached.
        /// </summary>
        public void ActivateNoControllerMessage(bool active)
        {
            // Needs m_noControllerMessage to be assigned in the inspector; its default is null.
            m_noControllerMessage.SetActive(active);
        }

        /// <summary> 
        /// Show or hide the message telling players that they have no carrier data connection.
        /// </summary>
        public void ActivateNoCarrierDataConnectionMessage(bool active = true)
        {
            // Showing the message restarts the countdown at m_noCarrierDataConnectionDuration, so
            // a second call gives it another full duration; hiding cancels the countdown.
            m_hideNCDCCountdown = active ? m_noCarrierDataConnectionDuration : -1;
            m_noCarrierDataConnectionMessage.SetActive(active);
        }
#endregion

        #region fade in/out

        public IEnumerator Recenter()
        {
            // Yielding each IEnumerator makes Unity run it to the end before going on, so the fade
            // in starts only after the fade out is done.
            yield return FadeOut();
            yield return FadeIn();
        }

        public void SetFadingLocked(bool locked)
        {
            m_fadingLocked = locked;
        }

        private bool m_isFading;

        /// <summary>
        /// Fade the game out over the duration.
        /// </summary>
        public IEnumerator FadeOut()
        {
            // The flag is raised before the lock wait, so isFading already reports true while this
            // waits.
            m_isFading = true;

            while (m_fadingLocked)
            {
                yield return null;
            }

            // isFaded starts true, so FadeOut does nothing until FadeIn or ResetFade(false) has
            // cleared it.
            if (!isFaded)
            {

                // The flag is set before the fade finishes, so isFaded is already true while the
                // screen is still fading.
                isFaded = true;

                // Reset the fader animator
                m_screenFader.StopAllCoroutines();

                // Fade out.
                yield return m_screenFader.FadeOut();

                // Unload unused assets.
                Resources.UnloadUnusedAssets();

                // Garbage collect any orphan assets.
                yield return null;
                System.GC.Collect();
                yield return null;

                if (OnFadedOut != null)
                {
                    // Each listener runs once, and the delegate is then dropped.
                    OnFadedOut();
                    OnFadedOut = null;
                }
            }

            m_isFading = false;
        }

        /// <summary>
        /// Fade the game in over the duration.
        /// </summary>
        public IEnumerator FadeIn()
        {
            m_isFading = true;

            while (m_fadingLocked)
            {
                yield return null;
            }

            // Works only when the camera is marked faded; otherwise it just clears m_isFading.
            if (isFaded)
            {
                // Unload unused assets before fading back in.
                Resources.UnloadUnusedAssets();

                // Garbage collect any orphan assets before fading back in.
                yield return null;
                System.GC.Collect();

                // Make sure to reset the fader animator before fading back in
                m_screenFader.StopAllCoroutines();

                // Fade back in.
                yield return m_screenFader.FadeIn();

                // Mark the camera as no longer faded.
                isFaded = false;
            }

            m_isFading = false;
        }

        internal void ResetFade(bool fadedOut)
        {
            // Sets the fader and the flag directly, without the lock wait, m_isFading or the asset
            // unloading that the coroutines do.
            m_screenFader.ResetFade(fadedOut);

            // Mark the camera as faded or not.
            isFaded = fadedOut;
        }
        #endregion

        #region camera movements

        private void Look(Vector3 dist)
        {
            // The delta's y, negated, adds to pitch and its x adds to yaw; only the pitch goes
            // through ClampAngle.
            Vector3 newRotation = transform.eulerAngles;

            // Apply delta values to the current rotation.
            newRotation += new Vector3(-dist.y, dist.x, dist.z);

            // Doesn't matter if we only have 360 degrees to move in. Spacemen can see
            // out the back of their heads.
            transform.eulerAngles = new Vector3(ClampAngle(newRotation.x), newRotation.y, newRotation.z);
        }

        /// <summary>
        /// Restrict angles between -360 to 360.
        /// Matters in this project because we need to move between 180 and 360 degrees.
        /// </summary>
        public static float ClampAngle(float angle)
        {
            // Takes a single 360 step, so -400 becomes -40 and 400 becomes 40, while -800 comes
            // back as -440; values from -360 to 360 are returned unchanged.
            if (angle < -360)
            {
                angle += 360;
            }

            if (angle > 360)
            {
                angle -= 360;
            }

            return angle;
        }
        #endregion

        public void ConstantShake(float magnitude)
        {
            // Can only raise the magnitude: a request smaller than the current one is ignored, and
            // this method never lowers it.
            m_currentShakeMagnitude = Mathf.Max(m_currentShakeMagnitude, magnitude);
        }

        public void Shake(float magnitude, float speed, float duration)
        {
            // StopShake leaves m_cameraShakePosition at its last value; the new CameraShake sets
            // it back to zero before it starts moving.
            StopShake();

            m_shakeCoroutine = CameraShake(magnitude, speed, duration, true);
            StartCoroutine(m_shakeCoroutine);
        }

        public void StopShake()
        {
            if (m_shakeCoroutine != null)
            {
                StopCoroutine(m_shakeCoroutine);
            }
        }

        /// <summary>
        /// Shake the camera around its position based on the distance, speed, and duration provided.
        /// </summary>
        private IEnumerator CameraShake(float magnitude, float speed, float duration, bool damp)
        {
            // Moves the offset toward a goal at speed units per second, and on each arrival picks
            // a new random goal inside a sphere. The sphere's radius is magnitude scaled by the
            // share of the duration still left: with magnitude 1 and duration 2, at 0.5 seconds
            // in, the radius is 0.75. The first goal is zero, so a random goal is picked in the
            // first frame.
            m_cameraShakePosition = Vector3.zero;

            // Get the beginning shake position.
            Vector3 targetPosition = m_cameraShakePosition;

            // Get the beginning shake time.
            float shakeStartTime = UpdateManager.time;

            // Make sure the shake has gone on for less than the duration
            while (UpdateManager.time < shakeStartTime + duration)
            {
                // Move the shake position toward the target.
                m_cameraShakePosition = Vector3.MoveTowards(
                    m_cameraShakePosition,
                    targetPosition,
                    speed * UpdateManager.deltaTime);

                // Use a magModifier that lowers over the duration.
                float magModifier = 1 - Mathf.InverseLerp(shakeStartTime, shakeStartTime + duration, UpdateManager.time);

                // Compare the shake position with the goal to see if we have arrived.
                if (m_cameraShakePosition == targetPosition)
                {
                    // Choose a new goal.
                    targetPosition = Vector3.zero + UnityEngine.Random.insideUnitSphere * magnitude * magModifier;
                }

                // Waits one frame between steps.
                yield return 0;
            }

            // After the duration, eases the offset back to zero at the same speed and then ends.
            while (m_cameraShakePosition != Vector3.zero)
            {
                // Move the shake position toward the goal which should always be the zero Vector3 location since the shake has expired.
                m_cameraShakePosition = Vector3.MoveTowards(
                    m_cameraShakePosition,
                    Vector3.zero,
                    speed * UpdateManager.deltaTime);

                yield return 0;
            }
        }

        /// <summary>
        /// Works like CameraShake at a fixed 10 units per second and never ends. While the
        /// magnitude is zero it drifts back to zero instead of picking goals.
        /// </summary>
        private IEnumerator ConstantShake()
        {
            m_constantShakePosition = Vector3.zero;

            // Get the beginning shake position.
            Vector3 targetPosition = m_constantShakePosition;

            while (true)
            {
                if (m_currentShakeMagnitude != 0)
                {
                    // Move the shake position toward the target.
                    m_constantShakePosition = Vector3.MoveTowards(
                        m_constantShakePosition,
                        targetPosition,
                        10f * UpdateManager.deltaTime);

                    // Compare the shake position with the goal to see if we have arrived.
                    if (m_constantShakePosition == targetPosition)
                    {
                        // Choose a new goal.
                        targetPosition = Vector3.zero + UnityEngine.Random.insideUnitSphere * m_currentShakeMagnitude;
                    }
                }
                else
                {
                    // Move the shake position toward the goal which should always be the zero Vector3 location since the shake has expired.
                    m_constantShakePosition = Vector3.MoveTowards(
                        m_constantShakePosition,
                        Vector3.zero,
                        10f * UpdateManager.deltaTime);
                }

                yield return 0;
            }
        }

        /// <summary>
        /// Each Current getter lerps from min to max by the blend value, and Mathf.Lerp clamps that
        /// value to 0 to 1. Height 2 to 6 at blend 0.3 gives 3.2, or 1.6 with the override on and a
        /// height value of 0.5. The override flags are read from the singleton Instance, not from
        /// the owning controller.
        /// </summary>
        [Serializable]
        protected class CameraParameters
        {
            /// <summary>
            /// When true, SetSmartCameraOffset adds the angle between the camera's forward and the
            /// direction to the target to the yaw on every frame.
            /// </summary>
            public bool AutoTrack;

            public float InitialPosition = 0.3f;
            /// <summary>
            /// Multiply the look input in SetSmartCameraOffset: X turns the yaw, and Y moves the
            /// blend value.
            /// </summary>
            public float YSensitivity = 45.0f;
            public float XSensitivity = 45.0f;

            public MinMax distance;

            public MinMax height;

            public MinMax angle;

            public float GetMaxHeight()
            {
                if (Instance.overrideCameraDistance)
                {
                    return height.max * Instance.overrideCameraHeightValue;
                }
                else
                {
                    return height.max;
                }
            }

            public float GetCurrentCameraHeight(float currentCameraPosition)
            {
                if (Instance.overrideCameraDistance)
                {
                    return Mathf.Lerp(height.min * Instance.overrideCameraHeightValue, height.max * Instance.overrideCameraHeightValue, currentCameraPosition);
                }
                else
                {
                    return Mathf.Lerp(height.min, height.max, currentCameraPosition);
                }
            }

            public float GetMaxDistance()
            {
                if (Instance.overrideCameraDistance)
                {
                    return distance.max * Instance.overrideCameraDistanceValue;
                }
                else
                {
                    return distance.max;
                }
            }

            public float GetCurrentCameraDistance(float currentCameraPosition)
            {
                if (Instance.overrideCameraDistance)
                {
                    return Mathf.Lerp(distance.min * Instance.overrideCameraDistanceValue, distance.max * Instance.overrideCameraDistanceValue, currentCameraPosition);
                }
                else
                {
                    return Mathf.Lerp(distance.min, distance.max, currentCameraPosition);
                }
            }
        };

        public enum CameraLookAt
        {
            Ground,
            Wall,
            Enemy,
            Mine,
            Default,
            Invalid
        }

        private void SetSmartCameraOffset(Vector3 targetPoint, float height)
        {
            var up = Vector3.up;

            // With world up this is (0, target y + height, 0): a target at (5,2,3) with height 3
            // gives (0,5,0).
            m_verticalPosition = Utils.ProjectPointOnLine(Vector3.zero, up, targetPoint + height * up);

            // A 0.01 second smooth time brings any extra pitch to zero within a few frames.
            m_currentRotationVertical = Mathf.SmoothDamp(m_currentRotationVertical, 0.0f, ref m_currentRotationVelocity, 0.01f);

            Vector3 projectedTargetForward;
            float relativeAngle = 0.0f;

            projectedTargetForward = Utils.ProjectVectorOnPlane(up, (targetPoint - transform.position).normalized);
            // Vector3.Angle is unsigned; its sign is chosen inside the controller block below.
            if (m_activeCameraParameters.AutoTrack)
            {
                relativeAngle = Vector3.Angle(projectedTargetForward, Utils.ProjectVectorOnPlane(up, transform.forward));
            }

            // Yaw, blend and planar position change only while a player controller is known;
            // without one they keep last frame's values.
            if (m_targetController != null)
            {
                m_input = Game.Instance.inputManager;
                var lookDelta = m_input.look * UpdateManager.deltaTime;

                // The side of the plane through the camera, with the camera's right as its normal,
                // on which the target lies decides the sign, so the auto-track correction can turn
                // either way.
                relativeAngle = MathUtils.PointAbovePlane(transform.right, transform.position, targetPoint) ? relativeAngle : -relativeAngle;
                // Yaw 10 with a look x of 0.02, XSensitivity 45 and a user sensitivity of 1
                // becomes 10 - 0.9 = 9.1, plus any auto-track angle.
                m_currentRotationHorizontal = ClampAngle(m_currentRotationHorizontal - lookDelta.x * m_activeCameraParameters.XSensitivity * m_input.lookXSensitivity + relativeAngle);
                // Rebuilds the rotation from yaw alone, dropping last frame's pitch; SmartCamera
                // adds the pitch again afterward.
                transform.rotation = Quaternion.AngleAxis(m_currentRotationHorizontal, up);
                // Blend 0.3 with a look y of 0.002 and YSensitivity 45 becomes 0.3 - 0.09 = 0.21.
                m_currentCameraPosition = Mathf.Clamp(m_currentCameraPosition - lookDelta.y * m_activeCameraParameters.YSensitivity, 0.0f, 1.0f);

                if (m_planarDamping)
                {
                    m_planarPosition = Vector3.SmoothDamp(m_planarPosition, Utils.ProjectPointOnPlane(up, Vector3.zero, targetPoint), ref m_planarDampVelocity, 0.2f);
                }
                else
                {
                    // Flattens the target onto the horizontal plane through the origin: (5,2,3)
                    // becomes (5,0,3).
                    m_planarPosition = Utils.ProjectPointOnPlane(up, Vector3.zero, targetPoint);
                }
            }
        }

        /// <summary>
        /// Perform some manipulations so that camera follows the player seemlessly while the player reorients to the plane they are on.
        /// </summary>
        protected virtual void SmartCamera()
        {
            // Height, distance and pitch all come from the same blend: a pitch range of 10 to 40
            // at blend 0.3 gives 19 degrees.
            float height = m_activeCameraParameters.GetCurrentCameraHeight(m_currentCameraPosition);
            float distance = m_activeCameraParameters.GetCurrentCameraDistance(m_currentCameraPosition);
            float angle = Mathf.Lerp(m_activeCameraParameters.angle.min, m_activeCameraParameters.angle.max, m_currentCameraPosition);

            if (m_target == null)
            {
                return;
            }

            Vector3 targetPoint = m_target.position;

            // Set the rotation of our new position to look at the point the player falls to.
            if (m_planarDamping)
            {
                SetPlanarDamping(false);
            }

            SetSmartCameraOffset(targetPoint, height);
            // Joins the two halves, so (5,0,3) and (0,5,0) give a pivot of (5,5,3).
            Vector3 pivot = m_planarPosition + m_verticalPosition;

            // Pitches the yaw-only rotation about its own right axis by the blended angle plus the
            // damped extra pitch.
            transform.rotation = Quaternion.AngleAxis(angle + m_currentRotationVertical, transform.right) * transform.rotation;

            // target is from pivot behind camera
            Vector3 target = pivot - transform.forward * distance;
            // The desired camera spot is distance units behind the pivot along forward, and the
            // ray from the pivot toward it looks for walls in between.
            Vector3 targetToPivot = target - pivot;
            float targetToPivotMag = targetToPivot.magnitude;

            Vector3 targetToPlayer = target - targetPoint;
            float playerToTargetMag = targetToPlayer.magnitude;

            int numHit = Physics.RaycastNonAlloc(pivot, targetToPivot, m_hitInfo, targetToPivotMag, m_wallLayer);

            if (numHit > 0)
            {
                // Determine if the object is closer than the one we hit
                int inFrontIndex = -1;
                float inFrontDistance = float.MaxValue;

                // The results aren't sorted, so this scans for the nearest hit, skipping objects
                // tagged PickUp.
                for (int i = 0; i < numHit; ++i)
                {
                    if (m_hitInfo[i].transform.tag == "PickUp")
                    {
                        continue;
                    }

                    if (m_hitInfo[i].distance < inFrontDistance)
                    {
                        inFrontIndex = i;
                        inFrontDistance = m_hitInfo[i].distance;
                    }
                }

                if (inFrontIndex >= 0)
                {
                    // Set our target to the hit position
                    Vector3 hitToTarget = pivot - m_hitInfo[inFrontIndex].point;
                    // Pulls the camera in by the buffer from the nearest hit, along the same line
                    // from the pivot.
                    float newTargetToPivotMag = hitToTarget.magnitude - m_collisionBufferDistance;

                    target = pivot - hitToTarget.normalized * newTargetToPivotMag;
                }
            }

            // If ground lies within m_minGroundDistance below the chosen spot, the camera is
            // lifted to that far above the hit: with 0.5 and ground 0.3 below, it rises by 0.2.
            numHit = Physics.RaycastNonAlloc(target, Vector3.down, m_hitInfo, m_minGroundDistance, m_wallLayer);

            if (numHit > 0)
            {
                target = m_hitInfo[0].point + Vector3.up * m_minGroundDistance;
            }

            // The shake offsets are added last, so the wall and ground checks use the unshaken
            // position, and this assignment sets the position the frame ends with.
            target = target + m_cameraShakePosition + m_constantShakePosition;
            transform.position = target;
        }

        protected float CalculateTargetAngle()
        {
            // Rotate from where we are to where the target is
            Vector3 groundTargetForward = m_target.transform.forward;
            // Both forwards are flattened and normalized, so the result is a yaw change only.
            groundTargetForward.y = 0.0f;
            groundTargetForward.Normalize();

            Vector3 groundSourceForward = transform.forward;
            groundSourceForward.y = 0.0f;
            groundSourceForward.Normalize();

            // Adds the signed flat angle from the camera's forward to the target's forward to the
            // current yaw.
            float angle = Utils.SignedAngle(groundSourceForward, groundTargetForward);
            return m_currentRotationHorizontal + angle;
        }

        private void SetPlanarDamping(bool enabled)
        {
            m_planarDamping = enabled;
            // Resetting the velocity makes the next damping start from rest.
            m_planarDampVelocity = Vector3.zero;
        }
    }
}
