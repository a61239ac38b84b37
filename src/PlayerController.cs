using System;
using System.Collections.Generic;

using UnityEngine;

namespace Sellaren
{
	/// <summary>
	/// Moves a PlayerPawn on the ground from the player's input. What the player may do is held
	/// in a stack of ControlStates: a cutscene, a pickup or a menu pushes a locked state and pops
	/// it when done, and the state on top is the one in force. The bottom state allows everything
	/// and is never popped.
	/// </summary>
	public class PlayerController : EntityController
	{
		#region Nested Types

		public class ControlState
		{
			public bool movementEnabled;
			public bool jumpingEnabled;
			public bool weaponsEnabled;

			public ControlState(bool movementEnabled, bool jumpingEnabled, bool weaponsEnabled)
			{
				this.movementEnabled = movementEnabled;
				this.jumpingEnabled = jumpingEnabled;
				this.weaponsEnabled = weaponsEnabled;
			}
		}

		#endregion

		#region Fields

		[SerializeField]
		private float m_jumpHeight = 2.0f;

		protected InputManager m_input;
		protected PlayerPawn m_playerPawn;
		protected Animator m_animator;
		protected AnimatorControllerParameter[] m_animatorParameters;

		/// <summary>
		/// Height the last jump started from.
		/// </summary>
		protected float m_takeoffHeight;

		private Stack<ControlState> m_controlStates = new Stack<ControlState>();

		private int m_animIsWalkingID = Animator.StringToHash("IsWalking");
		private int m_animIsJumpingID = Animator.StringToHash("IsJumping");
		private int m_animIsFallingID = Animator.StringToHash("IsFalling");

		#endregion

		#region Properties

		public ControlState currentControlState
		{
			get { return m_controlStates.Peek(); }
		}

		public virtual float movementSpeed
		{
			get { return m_playerPawn.runSpeed; }
		}

		public bool isWalking
		{
			get { return currentControlState.movementEnabled && m_input.move.magnitude > tinyTolerance; }
		}

		public bool wantsToJump
		{
			get { return currentControlState.jumpingEnabled && m_input.jumpWasPressed; }
		}

		/// <summary>
		/// In the air and still going up.
		/// </summary>
		public virtual bool isJumping
		{
			get { return !MaintainingGround() && Vector3.Dot(movement, up) > 0.0f; }
		}

		/// <summary>
		/// In the air and not going up.
		/// </summary>
		public virtual bool isFalling
		{
			get { return !MaintainingGround() && Vector3.Dot(movement, up) <= 0.0f; }
		}

		#endregion

		#region Unity Methods

		protected override void Awake()
		{
			base.Awake();

			m_controlStates.Push(new ControlState(true, true, true));

			m_playerPawn = GetComponent<PlayerPawn>();
			m_animator = GetComponent<Animator>();
			if (m_animator != null)
			{
				m_animatorParameters = m_animator.parameters;
			}
		}

		protected override void Start()
		{
			base.Start();

			m_input = Singleton<Game>.Instance.inputManager;
		}

		#endregion

		#region Control States

		public void PushControlState(ControlState state)
		{
			m_controlStates.Push(state);
		}

		public void PopControlState()
		{
			if (m_controlStates.Count > 1)
			{
				m_controlStates.Pop();
			}
		}

		#endregion

		#region Movement

		/// <summary>
		/// The stick as a direction in the world's x/z plane, not turned by the camera.
		/// </summary>
		public Vector3 GlobalMovement()
		{
			Vector2 move = m_input.move;
			return new Vector3(move.x, 0.0f, move.y);
		}

		/// <summary>
		/// The stick turned by the camera's heading and laid on the ground plane, so up on the
		/// stick walks away from the camera. Zero while movement is disabled.
		/// </summary>
		public Vector3 LocalMovement()
		{
			if (!currentControlState.movementEnabled)
			{
				return Vector3.zero;
			}

			Vector3 global = GlobalMovement();
			Camera camera = Camera.main;
			if (camera != null)
			{
				Vector3 forward = Utils.ProjectVectorOnPlane(up, camera.transform.forward).normalized;
				Vector3 right = Vector3.Cross(up, forward);
				return right * global.x + forward * global.z;
			}
			return global;
		}

		public void Jump()
		{
			m_takeoffHeight = transform.position.y;
			// The state machine pulls with twice the gravity while jumping, so this start speed
			// reaches m_jumpHeight.
			movement += up * Mathf.Sqrt(2.0f * 2.0f * m_playerPawn.gravity * m_jumpHeight);
		}

		public virtual void Stop()
		{
			movement = Vector3.zero;
			if (m_rigidbody != null)
			{
				m_rigidbody.velocity = Vector3.zero;
			}
		}

		/// <summary>
		/// For states where the pawn stands or is carried: its body no longer moves from its own
		/// velocity until EnableMoving.
		/// </summary>
		public void DisableMoving()
		{
			movement = Vector3.zero;
			m_rigidbody.isKinematic = true;
		}

		public void EnableMoving()
		{
			m_rigidbody.isKinematic = false;
		}

		public virtual void UpdateRotation()
		{
			Vector3 direction = Utils.ProjectVectorOnPlane(up, movement);
			if (direction.sqrMagnitude > tinyTolerance * tinyTolerance)
			{
				transform.rotation = Quaternion.LookRotation(direction, up);
			}
		}

		protected virtual void UpdateAnimations()
		{
			if (m_animator != null)
			{
				m_animator.SetBool(m_animIsWalkingID, isWalking);
				m_animator.SetBool(m_animIsJumpingID, isJumping);
				m_animator.SetBool(m_animIsFallingID, isFalling);
			}
		}

		#endregion
	}
}
