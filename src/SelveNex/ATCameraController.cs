/*
 * Extends the base camera controller with vehicle framing, automatic turning of the camera behind
 * a moving player, and several override modes. Each frame SmartCamera picks one mode in priority
 * order: a frozen pose, a running CameraAnimator animation, a still camera during battle or
 * training, the interrogation camera, and otherwise the dynamic follow camera before the base
 * behaviour runs. The boat and scooter enter handlers swap in vehicle CameraParameters,
 * DynamicCameraParameters and offset, saving the walking offset so the exit handlers can restore
 * it. The FloatTween m_tweener carries the horizontal yaw toward the target angle; look input,
 * freezing, animations and vehicle exits stop it.
 */
using System;
using UnityEngine;
using TinyTween;
using Fabric;

namespace Sellaren.SelveNex
{
	public class ATCameraController : CameraController
	{
		[Header("Boat")]
		[SerializeField] private CameraParameters m_boatCameraParameters = null;
		[SerializeField] private DynamicCameraParameters m_boatDynamicCameraParameters = null;

		[Header("Scooter")]
		[SerializeField] private CameraParameters m_scooterCameraParameters = null;
		[SerializeField] private DynamicCameraParameters m_scooterDynamicCameraParameters = null;

		[Space]
		[SerializeField] private ThirdPersonAudioListener m_audioListener = null;

		/// <summary>
		/// Because of the "as" cast, this yields null when the registered CameraController
		/// singleton is some other subclass.
		/// </summary>
		public static ATCameraController ATInstance
		{
			get
			{
				return Singleton<CameraController>.Instance as ATCameraController;
			}
		}

		public bool IsFrozen
		{
			get { return m_frozen; }
		}

		// -------------------------------------------------------------------
		// Cameras
		// -------------------------------------------------------------------
		private ATPlayerPawn	m_playerPawn = null;

		/// <summary>
		/// Gates the rotation and position updates in SmartCamera; the vehicle enter handlers set
		/// it to true.
		/// </summary>
		private bool			m_useDynamicCamera = true;
		/// <summary>
		/// Seconds left before an automatic realignment is forced; any negative value means no
		/// countdown is running, and -1 is the value used to switch it off.
		/// </summary>
		private float			m_manualOverrideCountdown;
		private FloatTween		m_tweener;
		/// <summary>
		/// Normalized speed (0 to 1) above which the camera starts pulling back, e.g. a
		/// speedPercentageToPullCamera of 40 gives 0.4.
		/// </summary>
		private float 			m_speedFactorToPullCamera;
		/// <summary>
		/// Extra distance currently added behind the target; UpdatePosition moves it toward a
		/// speed-based target distance.
		/// </summary>
		private float 			m_speedCurrentDistance;
		/// <summary>
		/// Offset in use before a vehicle was entered, restored by the exit handlers.
		/// </summary>
		private Vector3			m_previousOffset;

		/// <summary>
		/// Starts as the default set and is swapped by the vehicle enter and exit handlers.
		/// </summary>
		private DynamicCameraParameters m_activeDynamicCameraParameters;

		private SelveNexGame	m_game;
		private InputManager m_input;
		private Party m_party;

		private InterrogationCamera m_interrogationCamera;

		private CameraAnimator		m_cameraAnimator;

		private Camera				m_camera;

		/// <summary>
		/// When set, SmartCamera pins the transform to m_frozenPosition and m_frozenRotation and
		/// skips every other mode.
		/// </summary>
		private bool				m_frozen;
		private Vector3				m_frozenPosition;
		private Quaternion			m_frozenRotation;

		/// <summary>
		/// Lens values captured in Awake so ResetCameraLens can undo later changes to the camera.
		/// </summary>
		private float m_fieldOfView;
		private float m_nearClipPlane;
		private float m_farClipPlane;

		protected override void Awake()
		{
			base.Awake();
			m_tweener = new FloatTween();

			m_camera = GetComponent<Camera>();
			m_fieldOfView = m_camera.fieldOfView;
			m_nearClipPlane = m_camera.nearClipPlane;
			m_farClipPlane = m_camera.farClipPlane;

			// The game instance must already exist here; these handlers are removed again in
			// OnDestroy.
			m_game = SelveNexGame.ATInstance;
			m_game.OnGameStateChanged += OnGameStateChanged;
			m_game.OnPartySpawned += OnPartySpawned;

			m_activeDynamicCameraParameters 		= m_DefaultDynamicCameraParameters;
            
            m_cameraAnimator = new CameraAnimator();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			// Removes the handlers added in Awake so the game no longer calls into a destroyed
			// controller.
			if( m_game != null )
			{
				m_game.OnGameStateChanged -= OnGameStateChanged;
				m_game.OnPartySpawned -= OnPartySpawned;
			}
		}

		protected override void Start()
		{
			base.Start();
			
            //Enables rendering the depth of the camera view into a texture -> Needed for Water and DOF effects
			if (mainCamera != null)
			{
				mainCamera.depthTextureMode = DepthTextureMode.Depth;
			}
			
            //Used to get the current movement input of the player
			m_input = Singleton<Game>.Instance.inputManager;
		}

		private void OnGameStateChanged( InGameState newState, InGameState oldState )
		{
			// In exploration and boat states the listener keeps its own placement; in every other
			// state it is pinned to its parent's origin. The Fabric manager is pointed at this
			// listener in every state.
			if( newState == InGameState.Exploration || newState == InGameState.Boat )
			{
				m_audioListener.OverrideDefault = false;
			}
			else
			{
				m_audioListener.OverrideDefault = true;
				m_audioListener.transform.localPosition = Vector3.zero;
			}

			FabricManager.Instance._audioListener = m_audioListener.audioListener;
		}

		private void OnPartySpawned()
		{
			m_party = SelveNexGame.ATInstance.party;
			// A leader already on a boat is not targeted here; HandleEnterBoat targets the boat
			// transform instead.
			if ( !m_party.leader.IsOnABoat() )
			{
				SetTarget(m_party.leader.transform, true);
			}
		}

		/// <summary>
		/// Moves the boat enter and exit subscriptions from the old pawn to the new one before the
		/// base class takes the target. The target is expected to carry an ATPlayerPawn component.
		/// </summary>
		public override void SetTarget(Transform target, bool instant = false)
		{
			//Unsubscribe to events on the old pawn
            if ( m_playerPawn != null )
			{
				m_playerPawn.OnEnterBoat -= HandleEnterBoat;
				m_playerPawn.OnExitBoat -= HandleExitBoat;
			}

			//Subscribe to events on new pawn
            m_playerPawn = target.GetComponent<ATPlayerPawn>();
			m_playerPawn.OnEnterBoat += HandleEnterBoat;
			m_playerPawn.OnExitBoat += HandleExitBoat;
			
			base.SetTarget( target, instant );
		}

		/// <summary>
		/// Same subscription swap as SetTarget, for a pawn handed over by the base class; the pawn
		/// is expected to be an ATPlayerPawn.
		/// </summary>
		protected override void HandlePlayerChanged( Pawn pawn )
		{
			if ( m_playerPawn != null )
			{
				m_playerPawn.OnEnterBoat -= HandleEnterBoat;
				m_playerPawn.OnExitBoat -= HandleExitBoat;
			}

			m_playerPawn = pawn as ATPlayerPawn;
			m_playerPawn.OnEnterBoat += HandleEnterBoat;
			m_playerPawn.OnExitBoat += HandleExitBoat;

			base.HandlePlayerChanged( pawn );
		}

		private void HandleEnterBoat()
		{
			m_useDynamicCamera = true;
			// A short countdown makes UpdateRotation force a realignment about a tenth of a second
			// later, unless look input cancels it.
			m_manualOverrideCountdown = 0.1f;
			m_previousOffset = m_offset;
			m_offset = m_playerPawn.BoatCameraOffset;
			m_activeCameraParameters = m_boatCameraParameters;

			m_activeDynamicCameraParameters = m_boatDynamicCameraParameters;

			m_currentCameraPosition = m_activeCameraParameters.InitialPosition;

			m_speedFactorToPullCamera = m_activeDynamicCameraParameters.speedPercentageToPullCamera / 100f;

			// After the recenter, m_target is the boat, so the next line starts the horizontal
			// rotation at the boat's heading.
			SetTargetForceCameraRecenter( m_playerPawn.GetBoatTransform() );
			m_currentRotationHorizontal = m_target.eulerAngles.y;
			// The speed pull-back starts again from zero so the camera does not jump back by the
			// previous amount.
			m_speedCurrentDistance = 0.0f;
		}

		private void HandleExitBoat()
		{
			// AsIs leaves the yaw wherever the tween had reached instead of snapping to its end.
			if ( m_tweener.State == TweenState.Running )
			{
				m_tweener.Stop( StopBehavior.AsIs );
			}

			// Switches off any pending realignment.
			m_manualOverrideCountdown = -1f;
			m_offset = m_previousOffset;
			m_activeCameraParameters = m_cameraParameters;
			m_activeDynamicCameraParameters = m_DefaultDynamicCameraParameters;

			m_currentCameraPosition = m_activeCameraParameters.InitialPosition;

			SetTargetForceCameraRecenter( m_party.leader.transform );
		}

		/// <summary>
		/// Mirrors HandleEnterBoat, but keeps the current target and horizontal rotation instead of
		/// recentering.
		/// </summary>
		public void HandleEnterScooter()
		{
			m_useDynamicCamera = true;
			m_manualOverrideCountdown = 0.1f;
			m_previousOffset = m_offset;
			m_offset = m_playerPawn.ScooterCameraOffset;
			m_activeCameraParameters = m_scooterCameraParameters;

			m_activeDynamicCameraParameters = m_scooterDynamicCameraParameters;

			m_currentCameraPosition = m_activeCameraParameters.InitialPosition;

			m_speedFactorToPullCamera = m_activeDynamicCameraParameters.speedPercentageToPullCamera / 100f;

			m_speedCurrentDistance = 0.0f;
		}

		/// <summary>
		/// Mirrors HandleExitBoat without recentering on the leader.
		/// </summary>
		public void HandleExitScooter()
		{
			if( m_tweener.State == TweenState.Running )
			{
				m_tweener.Stop( StopBehavior.AsIs );
			}

			m_manualOverrideCountdown = -1f;
			m_offset = m_previousOffset;
			m_activeCameraParameters = m_cameraParameters;
			m_activeDynamicCameraParameters = m_DefaultDynamicCameraParameters;

			m_currentCameraPosition = m_activeCameraParameters.InitialPosition;
		}

		protected override void SmartCamera()
		{
			// We're force locked on a position
			if( m_frozen )
			{
				transform.position = m_frozenPosition;
				transform.rotation = m_frozenRotation;
				return;
			}

			// We're running an animation
			if( m_cameraAnimator.animating )
			{
				// The animator writes the pose through the ref parameters, so these start values
				// are overwritten.
				Vector3 finalPosition = Vector3.zero;
				Quaternion finalRotation = Quaternion.identity;
				m_cameraAnimator.Update( ref finalPosition, ref finalRotation );
                
                transform.position = finalPosition;
                transform.rotation = finalRotation;

				return;
			}

			// We're in battle or training, return early so we don't move anything
			if( m_game.inGameState == InGameState.Battle || m_game.inGameState == InGameState.Training )
			{
				// Returns before base.SmartCamera as well, so nothing in this class moves the
				// camera in these states.
				return;
			}

            // We're in an interrogation
            if (m_game.inGameState == InGameState.Interrogation)
			{
				// Null before StartInterrogation or after EndInterrogation, which leaves the
				// camera where it is.
				if( m_interrogationCamera != null )
				{
					Vector3 finalPosition = Vector3.zero;
					Quaternion finalRotation = Quaternion.identity;
					m_interrogationCamera.Update( ref finalPosition, ref finalRotation );

                    transform.position = finalPosition;
                    transform.rotation = finalRotation;
				}
				return;
			}

			// Unity's bool conversion of the pawn is false for a missing or destroyed object.
			if( m_playerPawn && m_useDynamicCamera )
			{
				// Besides deciding whether to realign this frame, the check restarts or clears the
				// countdown.
				var shouldUpdateCamera = CheckCameraReset();

				UpdateRotation( shouldUpdateCamera );
				UpdatePosition();
			}

			base.SmartCamera();
		}

		/// <summary>
		/// Returns true when the yaw should start realigning behind the player this frame, and
		/// never while a tween is running. On a successful check the countdown is reset to
		/// automaticAlignmentTimeout for time-based alignment, or -1 otherwise. Stopping a running
		/// tween AsIs lets the camera hold its angle when the player pulls back or slows down.
		/// </summary>
		private bool CheckCameraReset()
		{
			var isPlayerOnVehicle = m_playerPawn.IsOnABoat() || m_playerPawn.IsOnScooter();

			var speed = m_playerPawn.GetPlayerSpeed();

			if ( isPlayerOnVehicle )
			{
				if ( m_playerPawn.IsOnABoat() )
				{
					// Only for boat, we don't want the camera to follow the player when they are not doing anything
					var anyInput = (m_input.currentInputState.triggers.x > 0f || m_input.currentInputState.triggers.y > 0f || m_input.move.sqrMagnitude > 0f);

					if ( !anyInput )
					{
						return false;
					}
				}

				// A near-still scooter (|speed| ≤ 0.05) realigns only when the stick is moved.
				if ( m_playerPawn.IsOnScooter() && Mathf.Abs( speed ) <= 0.05f )
				{
					if ( m_input.move.sqrMagnitude > 0f && m_tweener.State != TweenState.Running )
					{
						m_manualOverrideCountdown = m_activeDynamicCameraParameters.alignBasedOnTime ? m_activeDynamicCameraParameters.automaticAlignmentTimeout : -1f;
						return true;
					}
				}
				else if ( m_activeDynamicCameraParameters.alignBasedOnTime || Mathf.Abs( speed ) >= m_activeDynamicCameraParameters.automaticAlignmentMinSpeed )
				{
					if( m_tweener.State != TweenState.Running )
					{
						m_manualOverrideCountdown = ( m_activeDynamicCameraParameters.alignBasedOnTime ? m_activeDynamicCameraParameters.automaticAlignmentTimeout : -1f );
						return true;
					}
				}
			}
			else if ( m_activeDynamicCameraParameters.alignBasedOnTime || Mathf.Abs( speed ) >= m_activeDynamicCameraParameters.automaticAlignmentMinSpeed )
			{
				// On foot, a stick pulled mostly backward blocks realignment, e.g. input (0, -1)
				// normalizes to y = -1, below -0.75, so any running tween is stopped instead.
				if ( Singleton<Game>.Instance.inputManager.move.normalized.y >= -0.75f )
				{
					if ( m_tweener.State != TweenState.Running )
					{
						m_manualOverrideCountdown = ( m_activeDynamicCameraParameters.alignBasedOnTime ? m_activeDynamicCameraParameters.automaticAlignmentTimeout : -1f );
						return true;
					}
				}
				else if ( m_tweener.State == TweenState.Running )
				{
					m_tweener.Stop( StopBehavior.AsIs );
				}
			}
			else if ( m_tweener.State == TweenState.Running )
			{
				m_tweener.Stop( StopBehavior.AsIs );
			}

			return false;
		}

		private void UpdateRotation( bool resetCameraAngle )
		{
			// Manual look input always wins: it cancels both the countdown and any running tween.
			if ( m_input.look.sqrMagnitude > 0f )
			{
				m_manualOverrideCountdown = -1f;
				m_tweener.Stop( StopBehavior.AsIs );
			}
			else if(m_manualOverrideCountdown >= 0.0f)
			{
				// At 60 frames per second, a countdown of 0.1 reaches zero after about six frames.
				m_manualOverrideCountdown -= UpdateManager.deltaTime;
				if (m_manualOverrideCountdown <= 0f)
				{
					resetCameraAngle = true;
					m_manualOverrideCountdown = -1;
				}
			}

			if ( resetCameraAngle )
			{
				float targetAngle = CalculateTargetAngle();
				if ( targetAngle != m_currentRotationHorizontal )
				{
					// CubicEaseInOut is used for a fresh start; retargeting below uses
					// CubicEaseOut so a tween already in motion does not slow down to restart.
					m_tweener.Start( m_currentRotationHorizontal, targetAngle, m_activeDynamicCameraParameters.automaticAlignmentDuration, ScaleFuncs.CubicEaseInOut );
				}
			}

			if ( m_tweener.State == TweenState.Running )
			{
				float targetAngle = CalculateTargetAngle();
				// Any change in the target angle, for example the player turning mid-tween,
				// restarts the tween from the current yaw toward the new angle.
				if ( Mathf.Abs( m_tweener.EndValue - targetAngle ) > 0.0f )
				{
					m_tweener.Start( m_currentRotationHorizontal, targetAngle, m_activeDynamicCameraParameters.automaticAlignmentDuration, ScaleFuncs.CubicEaseOut );
				}

				m_tweener.Update( UpdateManager.deltaTime );
				m_currentRotationHorizontal = m_tweener.CurrentValue;

				// Once within 1 degree of the target the tween is force-completed.
				if ( Mathf.Abs( targetAngle - m_currentRotationHorizontal ) <= 1f )
				{
					m_tweener.Stop( StopBehavior.ForceComplete );
				}
			}
		}

		/// <summary>
		/// Adds a speed-dependent pull-back to the base camera distance and places the camera that
		/// far behind the pivot along its current forward vector.
		/// </summary>
		private void UpdatePosition()
		{
			float speedToUse = m_playerPawn.GetVehicleNormalizedSpeed();
			float speedFactorToUse = 0f;
			
			if( speedToUse >= m_speedFactorToPullCamera )
			{
				// Remaps the speed range above the threshold onto 0 to 1, e.g. threshold 0.4 and
				// speed 0.7 give (0.7 - 0.4) × (1 / 0.6) = 0.5, half of speedAddedDistance.
				speedFactorToUse = (speedToUse - m_speedFactorToPullCamera) * (1 / (1 - m_speedFactorToPullCamera));	
			}

			float speedTargetDistance = Mathf.Lerp( 0, m_activeDynamicCameraParameters.speedAddedDistance, speedFactorToUse );

			// The distance moves at a constant cameraPullSpeed per second until it is within 0.1
			// of the target, then snaps to it.
			if ( Mathf.Abs( speedTargetDistance - m_speedCurrentDistance ) > 0.1f )
			{
				m_speedCurrentDistance += Mathf.Sign( speedTargetDistance - m_speedCurrentDistance ) * m_activeDynamicCameraParameters.cameraPullSpeed * UpdateManager.deltaTime;
			}
			else
			{
				m_speedCurrentDistance = speedTargetDistance;
			}

			float cameraDistance = m_activeCameraParameters.GetCurrentCameraDistance( m_currentCameraPosition ) + m_speedCurrentDistance;

			transform.position = m_planarPosition + m_verticalPosition - transform.forward * cameraDistance + m_offset;
		}

		public void StartInterrogation( InterrogationRoom room )
		{
			// A new InterrogationCamera is built per room; SmartCamera uses it only while the game
			// state is Interrogation.
			m_interrogationCamera = new InterrogationCamera( room );
		}

		public void EndInterrogation()
		{
			m_interrogationCamera = null;
		}

		#region CAMERA_ANIMATION

		public bool IsCameraAnimating()
		{
			return m_cameraAnimator != null ? m_cameraAnimator.animating : false;
		}

		public void StartAnimation( Vector3 finalCameraPosition, Quaternion finalCameraRotation, float time, ScaleFunc scaleFunc, System.Action onAnimationCompleteCallback = null )
		{
			// A running animation is stopped; otherwise any freeze is lifted, because SmartCamera
			// gives a frozen pose priority over animations.
			if( m_cameraAnimator.animating == true )
			{
				m_cameraAnimator.StopCameraAnimation();
			}
			else
			{
				Unfreeze();	
			}

			// Force-completes the yaw tween so it cannot keep changing the rotation during the
			// animation.
			if( m_tweener.State != TweenState.Stopped )
			{
				m_tweener.Stop( StopBehavior.ForceComplete );
			}

			// No time -> snap instantly
			if( time <= 0 )
			{
				transform.position = finalCameraPosition;
				transform.rotation = finalCameraRotation;

				if( onAnimationCompleteCallback != null )
				{
					onAnimationCompleteCallback();
				}
				return;
			}

			// There's a callback and we're successful, snap into that position
			if( onAnimationCompleteCallback != null )
			{
				// Declared as null first so the anonymous handler can refer to itself when it
				// unsubscribes.
				CameraAnimator.AnimationStopped onAnimationStoppedHandler = null;
				onAnimationStoppedHandler = delegate( CameraAnimator.Reason reason )
				{
					m_cameraAnimator.OnAnimationStopped -= onAnimationStoppedHandler;

					// Only a completed animation snaps to the exact final pose and runs the
					// callback; other stop reasons drop the callback.
					if( reason == CameraAnimator.Reason.Complete )
					{
						transform.position = finalCameraPosition;
						transform.rotation = finalCameraRotation;
						onAnimationCompleteCallback();
					}
				};
				m_cameraAnimator.OnAnimationStopped += onAnimationStoppedHandler;
			}

			m_cameraAnimator.StartCameraAnimation( transform.position, transform.rotation, finalCameraPosition, finalCameraRotation, time, scaleFunc );
		}
		
		/// <summary>
		/// Animates to a point on the line between the camera and the player, at the horizontal
		/// distance that matches the maximum camera distance, raised to the maximum height and
		/// looking at the player.
		/// </summary>
		public void StartAnimationToPlayer( ATPlayerPawn player, float time, ScaleFunc scaleFunc, System.Action onAnimationCompleteCallback = null )
		{
			// Get the max distance and use that to generate a position around the player's height
			// Max distance is the hypotenuse, so use Pythagoras (Max^2 = Height^2 + Distance^2)
			float max = m_activeCameraParameters.GetMaxDistance();
			float height = m_activeCameraParameters.GetMaxHeight();
			// For example, a max distance of 5 and height of 3 give sqrt(25 - 9) = 4.
			float distance = (float) Math.Sqrt( max*max - height*height );

			// Aim at the player
			Vector3 direction = player.transform.position - transform.position;

			// Get the current distance to the player, use that to find what we need to travel on the XZ plane
			// Don't want to pass the player
			float currentDistance = direction.magnitude;
			// With the camera 10 from the player and a distance of 4, it moves 6 toward the
			// player. A camera already closer than the distance gives a negative delta and backs
			// away.
			float delta = currentDistance - distance;

			// Generate a final position we can animate to
			Vector3 finalPosition = transform.position + direction.normalized*delta;
			finalPosition.y = player.transform.position.y + height;

			// Look at the player
			Quaternion finalRotation = Quaternion.LookRotation( ( player.transform.position - finalPosition ).normalized, Vector3.up );

			// Do the animation
			StartAnimation( finalPosition, finalRotation, time, scaleFunc, onAnimationCompleteCallback );
		}
		
		#endregion
        
		#region FREEZE

		/// <summary>
		/// While frozen, SmartCamera skips the animation, interrogation and follow modes until
		/// Unfreeze or StartAnimation clears the flag.
		/// </summary>
		public void Freeze( Vector3 position, Quaternion rotation )
		{
			m_frozenPosition = position;
			m_frozenRotation = rotation;
			m_frozen = true;

			// Stop animating the camera, since we're frozen
			if( m_tweener != null && m_tweener.State == TweenState.Running )
			{
				m_tweener.Stop( StopBehavior.ForceComplete );
			}
		}

		public void Unfreeze()
		{
			m_frozen = false;
		}

		#endregion
		
        /// <summary>
        /// Restores the field of view and clip planes captured in Awake.
        /// </summary>
        internal void ResetCameraLens()
		{
			m_camera.fieldOfView = m_fieldOfView;
			m_camera.nearClipPlane = m_nearClipPlane;
			m_camera.farClipPlane = m_farClipPlane;
		}
	}
}
