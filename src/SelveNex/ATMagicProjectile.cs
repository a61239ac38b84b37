/*
 * Moves a pooled homing projectile toward a fixed point, steering and accelerating it on each
 * update. Fire arms it, and DoUpdate steers it and calls the hit callback once when it comes
 * within the target pawn's reach. DoUpdate also returns the projectile to the pool on a hit or
 * when its lifetime runs out.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class ATMagicProjectile : BaseObject
	{
		#region fields

		[SerializeField]
		private float m_maxSpeed = 15.0f;

		[SerializeField]
		private float m_maxRotationSpeed = 0.5f;

		[SerializeField]
		private float m_speedAcc = 0.15f;

		[SerializeField]
		private float m_rotationAcc = 0.3f;

		[SerializeField]
		private float m_lifeTime = 2.0f;

		/// <summary>
		/// A negative value skips returning the projectile to the pool.
		/// </summary>
		private int m_poolType = -1;

		protected OnTargetReached TargetReachedCallback;

		private IBattlePawn m_targetPawn;
		private Vector3 m_targetPosition;
		private float m_currentSpeed;
		private float m_rotationSpeed;
		private float m_timer;
		private float m_targetWidthSq;
		private float m_rotattionVelocity;
		private float m_speedVelocity;

		#endregion

		#region public

		public void Fire(IBattlePawn targetPawn, OnTargetReached onHit, Vector3 targetPosition, Quaternion rotation, float speed, int poolType)
		{
			m_targetPawn = targetPawn;
			// The hit radius is the pawn's width plus 0.5, squared to match squared distances. A
			// width of 1 gives 2.25.
			m_targetWidthSq = (m_targetPawn.info.width + 0.5f) * (m_targetPawn.info.width + 0.5f);

			gameObject.SetActive(true);
			TargetReachedCallback = onHit;
			m_targetPosition = targetPosition;
			m_poolType = poolType;

			m_rotattionVelocity = 0;
			m_speedVelocity = 0;

			m_rotationSpeed = 0.0f;
			m_timer = 0.0f;
			enabled = true;
			transform.rotation = rotation;
			m_currentSpeed = speed;
			// The launch speed is capped at m_maxSpeed.
			m_currentSpeed = Mathf.Min(m_currentSpeed, m_maxSpeed);
		}

		public override void DoUpdate()
		{
			m_timer += UpdateManager.deltaTime;
			// On expiry the projectile is recycled without calling the hit callback.
			if (m_timer > m_lifeTime)
			{
				if (m_poolType >= 0)
				{
					transform.localScale = Vector3.one;
					Singleton<GeneralPool>.Instance.ReturnToPool(m_poolType, this);
				}
				return;
			}

			float target_distance_sq = Vector3.SqrMagnitude(transform.position - m_targetPosition);
			if (target_distance_sq < m_targetWidthSq)
			{
				TargetReachedCallback(m_targetPawn);

				if (m_poolType >= 0)
				{
					transform.localScale = Vector3.one;
					Singleton<GeneralPool>.Instance.ReturnToPool(m_poolType, this);
				}
				enabled = false;
				return;
			}

			Vector3 target_direction = (m_targetPosition - transform.position).normalized;

			// Speed aims for the maximum only when the projectile faces the target. Facing away
			// gives a negative target speed, so it slows and can move backward while turning.
			float target_speed = m_maxSpeed * Vector3.Dot(transform.forward, target_direction);
			m_currentSpeed = Mathf.SmoothDamp(m_currentSpeed, target_speed, ref m_speedVelocity, m_speedAcc);
			// The turn rate eases up toward m_maxRotationSpeed and is applied below as radians per
			// update, not scaled by frame time.
			m_rotationSpeed = Mathf.SmoothDamp(m_rotationSpeed, m_maxRotationSpeed, ref m_rotattionVelocity, m_rotationAcc);

			transform.forward = Vector3.RotateTowards(transform.forward, target_direction, m_rotationSpeed, 0.0f);
			transform.position += transform.forward * (m_currentSpeed * UpdateManager.deltaTime);
		}

		#endregion

		#region protected
		#endregion

		#region private
		#endregion
	}
}
