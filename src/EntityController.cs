/*
 * Runs a Rigidbody-driven entity from the UpdateManager. Each DoUpdate records the position, runs
 * SingleUpdate, then derives velocity from the position change over UpdateManager.deltaTime.
 * SingleUpdate carries the entity along with the ground it stood on last frame when clamping is
 * on, then re-probes the ground through the nested Ground class. After that it ticks the state
 * machine, sets the Rigidbody velocity from movement plus the pawn's external velocity, and, when
 * clamping, snaps the entity down onto the probed ground. AcquiringGround reads the stored probe,
 * while MaintainingGround casts its own ray.
 */
using System;
using UnityEngine;


namespace Sellaren
{
	public class EntityController : Controller
	{
		protected Rigidbody m_rigidbody;
		private int m_groundLayerID;
		
		public CollisionSphere feet { get; private set; }
		public CollisionSphere head { get; private set; }

		/// <summary>
		/// Keeps the latest ground probe for its owning controller; ProbeGround fills only
		/// primaryGround, and the other hits are only ever reset.
		/// </summary>
		public class Ground
		{						
			#region ctor

			public Ground(LayerMask walkable, EntityController controller)
			{
				this.walkable = walkable;
				this.controller = controller;
			}
			
			#endregion

			#region private members

			private LayerMask walkable = default(LayerMask); //Layers ground can be on.
			private EntityController controller = null;
			private const float groundingUpperBoundAngle = 60.0f;
			private const float groundingMaxPercentFromCenter = 0.85f;
			private const float groundingMinPercentFromcenter = 0.5f;
			private const float standAngle = 80f;
			
			private GroundHit primaryGround = new GroundHit();
			private GroundHit nearGround = new GroundHit();
			private GroundHit farGround = new GroundHit();
			#pragma warning disable 0414
			
			private GroundHit stepGround = new GroundHit();
			private GroundHit flushGround = new GroundHit();
			#pragma warning restore 0414
			
			#endregion
			#region public members

			public Transform transform { get; private set; }

			/// <summary>
			/// Casts from origin raised by tolerance (0.05) along the controller's up, for up to 20
			/// units; subtracting tolerance makes the distance relative to origin. Example: origin
			/// 0.3 above the floor gives a hit at 0.35 and a stored 0.3. On a miss, primaryGround
			/// becomes unavailable but transform keeps the previous hit's transform.
			/// </summary>
			public void ProbeGround(Vector3 origin)
			{
				ResetGrounds();			
			
				var currentUp = controller.up;
				var currentDown = -currentUp;

				var modifier = tolerance;
				RaycastHit hit;

				Vector3 snapOrigin = origin + currentUp * modifier;

				if (Physics.Raycast(snapOrigin, currentDown, out hit, 20, walkable))
				{
					primaryGround.Set(hit.point, hit.normal, hit.distance - tolerance);
					transform = hit.transform;
				}
			}

			private void ResetGrounds()
			{
				primaryGround.Reset();
				nearGround.Reset();
				farGround.Reset();
				flushGround.Reset();
				stepGround.Reset();
			}

			public bool IsGrounded(bool currentlyGrounded, float distance)
			{
				Vector3 temp;
				return IsGrounded(currentlyGrounded, distance, out temp);
			}

			/// <summary>
			/// Grounded only when the last probe hit and its distance is within the limit;
			/// currentlyGrounded has no effect, and on false the normal comes back as the zero
			/// vector.
			/// </summary>
			public bool IsGrounded(bool currentlyGrounded, float distance, out Vector3 groundNormal)
			{
				groundNormal = Vector3.zero;

				if (!primaryGround.available || primaryGround.distance > distance)
				{
					return false;
				}

				groundNormal = primaryGround.normal;

				return true;
			}

			/// <summary>
			/// The allowed horizontal offset of the contact from the centre grows from 50% of
			/// radius on flat ground to 85% at 60 degrees, and Lerp clamps steeper angles. Example:
			/// 30 degrees gives t = 0.5 and 0.675, so 0.3375 with radius 0.5.
			/// </summary>
			bool OnSteadyGround(Vector3 normal, Vector3 point)
			{
				var a = Vector3.Angle(normal, controller.up);
				var angle = a / groundingUpperBoundAngle;

				float some = Mathf.Lerp(groundingMinPercentFromcenter, groundingMaxPercentFromCenter, angle);

				var projectedPoint = Utils.ProjectPointOnPlane(controller.up, controller.transform.position, point);
				var d = Vector3.Distance(projectedPoint, controller.transform.position);

				return d <= some * controller.radius;
			}
		
			#region Normal
			public Vector3 PrimaryNormal()
			{
				return primaryGround.normal;
			}
		
			public Vector3 Normal(bool isGrounded, float distance)
			{
				Vector3 ret;
				IsGrounded(isGrounded, distance, out ret);
				return ret;
			}
			#endregion

			public float HitDistance()
			{
				return primaryGround.distance;
			}

			public float Distance()
			{
				return primaryGround.distance;
			}

			public bool Available()
			{
				return primaryGround.available;
			}

			/// <summary>
			/// Moves the ray origin to where a sphere of the controller's radius would touch a
			/// plane with this normal: sideways by sin(angle)×radius along the slope projected onto
			/// the horizontal plane, and up by (1−cos(angle))×radius. At 30 degrees with radius
			/// 0.5, that is 0.25 sideways and about 0.067 up.
			/// </summary>
			private bool SimulateSphereCast(Vector3 groundNormal, out RaycastHit hit)
			{
				var x = Vector3.Angle(groundNormal, controller.up) * Mathf.Deg2Rad;
				var offset = controller.transform.position + controller.up * tolerance;

				if (Mathf.Approximately(x , 0) == false)
				{
					var deltaHorizontal = Mathf.Sin(x) * controller.radius;
					var deltaVertical = (1.0f - Mathf.Cos(x)) * controller.radius;
					var rot = Vector3.Cross(groundNormal, controller.down);
					var axisNormal2 = -Vector3.Cross(rot, groundNormal);
					offset += Utils.ProjectVectorOnPlane(controller.up, axisNormal2).normalized * deltaHorizontal + controller.up * deltaVertical;
				}

				if (Physics.Raycast(offset, controller.down, out hit, float.PositiveInfinity, walkable))
				{
					hit.distance -= tolerance;
					return true;
				}

				return false;
			}

			public override string ToString()
			{
				return "<point: " + primaryGround.point.ToString("F2") + ">";
			}

			#region Nested type: GroundHit
			/// <summary>
			/// Reset clears only available, so point, normal and distance keep their old values
			/// after a missed probe.
			/// </summary>
			private class GroundHit
			{
				#region public members

				public GroundHit()
				{
					point = Vector3.zero;
					normal = Vector3.up;
					distance = 0;
					available = false;
				}

				/// <summary>
				/// Leaves available false, unlike Set.
				/// </summary>
				public GroundHit(Vector3 point, Vector3 normal, float distance)
				{
					this.point = point;
					this.normal = normal;
					this.distance = distance;
				}

				public bool available { get; private set; }
				public Vector3 point { get; private set; }
				public Vector3 normal { get; private set; }
				public float distance { get; private set; }

				public void Set(Vector3 point, Vector3 normal, float distance)
				{
					available = true;
					this.point = point;
					this.normal = normal;
					this.distance = distance;
				}

				public void Reset()
				{
					available = false;
				}

				#endregion
			}
			#endregion

			#endregion
		}

		/// <summary>
		/// Height by which probe origins are raised, and later subtracted from hit distances.
		/// </summary>
		public const float tolerance = 0.05f;
		public const float tinyTolerance = 0.01f;
		protected bool m_clamping = false;
		private Vector3 m_lastGroundPosition;

		[NonSerialized]
		protected Vector3 moved;

		#region Ground awareness

		public Ground currentGround { get; private set; }

		[NonSerialized]
		public float deltaTime;

		#endregion

		[SerializeField]
		protected StateMachine m_stateMachine;
		protected Pawn m_pawn;
		public bool debugMovement;

		#region Awake

		protected override void Awake()
		{
			base.Awake();
	
			m_rigidbody = gameObject.GetComponent<Rigidbody>();

			// Bit mask for the Default layer alone, used only by MaintainingGround and separate
			// from walkableLayer.
			m_groundLayerID = 1 << LayerMask.NameToLayer("Default");
			
			// Reads walkableLayer as serialized, so the layer mask must be set in the inspector
			// before Awake.
			currentGround = new Ground(walkableLayer, this);
	
		
			if (m_stateMachine == null)
			{
				m_stateMachine = GetComponent<StateMachine>();	
			}

			m_pawn = GetComponent<Pawn>();

			// Seeds the previous position so the first velocity is measured from the spawn point.
			m_previousPosition = transform.position;
		}

		#endregion
		
		#region Update
		public override void DoUpdate()
		{

			// Holds the start position, then becomes this frame's displacement after SingleUpdate.
			moved = this.transform.position;
			
			deltaTime = UpdateManager.deltaTime;

			SingleUpdate();
			
			moved = this.transform.position - moved;

			UpdateVelocity();
			m_previousPosition = transform.position;
		}

		void UpdateVelocity()
		{
			var delta = transform.position - m_previousPosition;
			// Falls back to zero velocity when deltaTime is zero, which avoids a division by zero.
			m_velocity = UpdateManager.deltaTime == 0.0f ? m_velocity = Vector3.zero : delta / UpdateManager.deltaTime;	
		}


		private void SingleUpdate()
		{
			// Carries the entity with moving ground only when clamping is on and the ground moved
			// at most 5 units (sqrMagnitude ≤ 25). A move of (3,4,0) is carried, while (3,4,0.1)
			// is not. The velocity is then recomputed so it includes the carry.
			if (currentGround.transform != null)
			{
				var delta = currentGround.transform.position - m_lastGroundPosition ;
				
				if (m_clamping && delta != Vector3.zero && delta.sqrMagnitude <= 25)
				{
					transform.position += delta;
					UpdateVelocity();
				}
			}

			// Probes before ticking the state machine so states see this frame's ground.
			ProbeGround();
			m_stateMachine.SMUpdate();
			if (m_slopeLimiting)
			{
				SlopeLimit();
			}
			
			m_rigidbody.velocity = movement + m_pawn.externalVelocity;

			// Moves down by the probed distance so the entity rests on the hit point, and records
			// the ground position for the next frame's carry.
			if (m_clamping && currentGround != null && currentGround.transform != null)
			{
				var velo = currentGround.Distance();
				transform.position -= this.up * velo;
				m_lastGroundPosition = currentGround.transform.position;
			}
		}

		#endregion
		#region Ground probing

		public LayerMask walkableLayer = default( LayerMask );

		private void ProbeGround()
		{
			currentGround.ProbeGround(transform.position);
		}

		/// <summary>
		/// Needs at least one successful hit so far, because currentGround.transform is read
		/// straight after the probe.
		/// </summary>
		internal void ForceGroundUpdate()
		{
			ProbeGround();
			m_lastGroundPosition = currentGround.transform.position;
		}

		#endregion

		#region Slope limit
		
		[SerializeField]
		private float radius = 0.5f;
		[SerializeField]
		private float m_slopeLimit = 45.0f;
		private bool m_slopeLimiting = true;
		private Vector3 m_velocity = Vector3.zero;
		public int m_fixedUpdatesPerSecond = 60;

		public virtual bool isDashing
		{
			get { return false; }
		}

		private bool SlopeLimit()
		{
			return false;
		}

		#endregion
		
		public override bool AcquiringGround()
		{
			// Grounded means a walkable hit no more than 0.1 below the probe origin.
			var input = currentGround.IsGrounded(false, 0.1f);
			return input;
		}

		public override bool MaintainingGround()
		{
			RaycastHit hit;

			// Casts along world down rather than the controller's up, from 0.1 above the position
			// for 0.5 units, against the Default layer only.
			Vector3 origin = transform.position  +(Vector3.up * .1f);

			if (Physics.Raycast(origin, Vector3.down, out hit, .5f, m_groundLayerID))
			{ 
				return hit.distance < .5f;
			}

			return false;
		}

		public override Vector3 GetTravelVelocity()
		{
			return m_velocity;
		}

		public bool IsSliding()
		{
			// Uses the last stored normal, which keeps its value after a missed probe.
			return Vector3.Angle(currentGround.PrimaryNormal(), up) > m_slopeLimit;
		}

		#region Spheres

		private Vector3 SpherePosition(CollisionSphere sphere)
		{
			return transform.position + transform.up*sphere.offset;
		}

		#endregion

		public void ResetClamping()
		{
			if (currentGround != null)
			{
				ProbeGround();
				m_lastGroundPosition = currentGround.transform.position;
			}
		}
		
		public void SetClamping(bool value)
		{
			m_clamping = value;
		}
		public void SetSlopeLimit(bool value)
		{
			m_slopeLimiting = value;
		}

		public Vector3 up
		{
			get { return transform.up; }
		}
		public Vector3 down
		{
			get { return -up; }
		}

		#region debug

		[NonSerialized]
		public Vector3 movement = Vector3.zero;
		private Vector3 m_direction = Vector3.zero;
		protected Vector3 m_previousPosition = Vector3.zero;

		#endregion
	}
}
