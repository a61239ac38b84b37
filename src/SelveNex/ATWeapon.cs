/*
 * Holds a weapon's damage multiplier, status effect settings and muzzle point, and fades its trail
 * after Swoosh starts a swing.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class ATWeapon : BaseObject
	{
		#region fields

		[SerializeField]
		private TrailRenderer m_trail;

		[SerializeField]
		private float m_damageMultiplier = 1.0f;

		[SerializeField]
		private BunkEffectType m_bunkEffect;

		[SerializeField]
		private float m_effectChance;

		[SerializeField]
		private Transform m_barrelExit;

		private float m_timer;
		private float m_trailDuration;
		private float m_maxTrailDuration;

		#endregion

		#region properties

		public BunkEffectType bunkEffect { get { return m_bunkEffect; } }

		public float effectChance { get { return m_effectChance; } }

		public float damageMultiplier { get { return m_damageMultiplier; } }

		/// <summary>
		/// Falls back to the weapon's own position when no barrel exit is assigned.
		/// </summary>
		public Vector3 barrelPosition { get { return m_barrelExit != null ? m_barrelExit.position : transform.position; } }

		#endregion

		#region overrides

		protected override void Awake()
		{
			base.Awake();
			if (m_trail)
			{
				m_maxTrailDuration = m_trail.time;
			}
			else
			{
				// Without a trail there is nothing to animate, so per-frame updates are switched
				// off.
				enabled = false;
			}
		}

		#endregion

		#region public

		public void Swoosh(float duration)
		{
			m_trail.enabled = true;
			m_timer = 0;
			m_trailDuration = duration;
			m_trail.time = m_maxTrailDuration;
		}

		public override void DoUpdate()
		{
			if (m_trail.enabled)
			{
				m_timer += UpdateManager.deltaTime;
				if (m_timer >= m_trailDuration)
				{
					// After the swing the trail keeps its last length and is disabled one second
					// later.
					if (m_timer >= m_trailDuration + 1)
					{
						m_trail.enabled = false;
					}
				}
				else
				{
					// The trail length shrinks as 1 − p², so halfway through the swing it is 75%
					// of the original time.
					float progress = m_timer / m_trailDuration;
					progress = 1.0f - progress * progress;
					m_trail.time = m_maxTrailDuration * progress;
				}
			}
		}

		#endregion
	}
}
