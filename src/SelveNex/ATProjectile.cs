/*
 * Flies a pooled projectile along a ballistic arc from its current position to a target point at a
 * given launch angle. Fire solves for the launch speed and flight time. DoUpdate moves the
 * projectile along the arc and calls the callback on arrival, then either recycles it or lets it
 * fly on until its lifetime ends. Hitting the BattleArena layer recycles it early and calls the
 * callback with null.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class ATProjectile : BaseObject
	{
		#region fields

		[SerializeField]
		private Collider m_collider;

		private float m_lifeTime = 2.0f;

		private Vector3 m_startPosition;
		private IBattlePawn m_targetPawn;
		private Vector3 m_direction;
		private float m_currentSpeed;
		private float m_timer;
		private float m_flightTime;
		private bool m_hitTarget;

		private float m_sinA;
		private float m_cosA;

		private bool m_isKinematic;
		private LayerMask m_collisionMask;

		private int m_poolType = -1;

		private Quaternion m_extraRotation = Quaternion.identity;

        private float G = 9.80665f;

		protected OnTargetReached TargetReachedCallback;

		#endregion

		#region overrides

		protected override void Awake()
		{
			base.Awake();

			if (m_collider)
			{
				m_collider.enabled = false;

				// The collider stays off until Fire, so idle projectiles register no collisions.
				m_collisionMask = 1 << LayerMask.NameToLayer("BattleArena");
			}
		}

		#endregion

		#region public

		public void SetExtraRotation(Quaternion rotation)
		{
			m_extraRotation = rotation;
		}

		public void Fire(IBattlePawn targetPawn, OnTargetReached onHit, Vector3 target, float angle, int poolType, bool hitTarget)
		{
			m_targetPawn = targetPawn;

			gameObject.SetActive(true);
			m_startPosition = transform.position;
			TargetReachedCallback = onHit;
			m_poolType = poolType;
			m_timer = 0;
			enabled = true;

			m_hitTarget = hitTarget;

			m_sinA = Mathf.Sin(Mathf.Deg2Rad * angle);
			m_cosA = Mathf.Cos(Mathf.Deg2Rad * angle);

			m_direction = target - m_startPosition;
			m_direction.y = 0;
			float distance = m_direction.magnitude;

			// The height gain is capped just below distance × sin(angle). This keeps the target
			// under the launch line so the denominator below stays positive.
			float delta_height = Mathf.Min(target.y - m_startPosition.y, distance * m_sinA - 0.1f);

			// Launch speed for reaching horizontal distance d at height h: v² = g·d² / (d·sin 2a −
			// 2h·cos² a). At 45° with d = 10 and h = 0, v² ≈ 98.07 and v ≈ 9.90.
			m_currentSpeed = (G * distance * distance) / (distance * Mathf.Sin(Mathf.Deg2Rad * angle * 2.0f) - 2.0f * delta_height * m_cosA * m_cosA);
			m_currentSpeed = Mathf.Sqrt(m_currentSpeed);
			float lateral_speed = m_currentSpeed * m_cosA;
			float forward_speed = m_currentSpeed * m_sinA;

			m_direction = m_direction.normalized;

			Vector3 direction = m_direction * lateral_speed + Vector3.up * forward_speed;
			transform.rotation = Quaternion.LookRotation(direction.normalized) * m_extraRotation;

			// This is half the natural flight time, because DoUpdate traces the arc at double
			// rate. In the 45° example, 10 / 7.0 × 0.5 ≈ 0.71 s.
			m_flightTime = distance / lateral_speed * 0.5f;

			if (m_collider)
			{
				m_collider.enabled = true;
			}
		}

		public override void DoUpdate()
		{
			bool return_to_pool = false;

			m_timer += UpdateManager.deltaTime;

			if (m_flightTime > 0)
			{
				if (m_timer > m_flightTime)
				{
					m_flightTime = -1;
					TargetReachedCallback(m_targetPawn);
					// After arrival, a projectile with m_hitTarget false keeps flying until
					// m_lifeTime has passed since launch.
					return_to_pool = m_hitTarget;
				}
			}
			else
			{
				if (m_timer > m_lifeTime)
				{
					return_to_pool = true;
				}
			}

			if (return_to_pool)
			{
				if (m_poolType >= 0)
				{
					transform.localScale = Vector3.one;
					Singleton<GeneralPool>.Instance.ReturnToPool(m_poolType, this);

					if (m_collider)
					{
						m_collider.enabled = false;
					}
				}
				enabled = false;
				return;
			}

			// Doubling both speeds gives the real arc at twice the rate: the position at time t
			// equals the natural arc at 2t, so horizontal distance d is reached at m_flightTime.
			float lateral_speed = m_currentSpeed * m_cosA * 2;
			float forward_speed = (m_currentSpeed * m_sinA - G * m_timer) * 2;

			Vector3 position = m_startPosition
				+ Vector3.up * (forward_speed * m_timer) + m_direction * (lateral_speed * m_timer);

			// Pitch is the angle between this frame's motion and the flat direction, signed by
			// whether the projectile is descending, so the nose follows the arc.
			float angle = Vector3.Angle((position - transform.position).normalized, m_direction);
			float sign = Mathf.Sign(transform.position.y - position.y);
			transform.position = position;

			transform.rotation = Quaternion.LookRotation(Quaternion.AngleAxis(angle * sign, transform.right) * m_direction);

			if (m_extraRotation != Quaternion.identity)
			{
				transform.rotation *= m_extraRotation;
			}
		}

		public void OnCollisionEnter(Collision collider)
		{
			if ((1 << collider.gameObject.layer & m_collisionMask) != 0)
			{
				if (m_poolType >= 0)
				{
					transform.localScale = Vector3.one;
					Singleton<GeneralPool>.Instance.ReturnToPool(m_poolType, this);
				}
				// A null argument tells the callback that the arena was struck instead of the
				// pawn.
				TargetReachedCallback(null);
				if (m_collider)
				{
					m_collider.enabled = false;
				}
				enabled = false;
			}
		}


		#endregion
	}
}
