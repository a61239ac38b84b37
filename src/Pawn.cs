using System;
using System.Collections;

using UnityEngine;

namespace Sellaren
{
	/// <summary>
	/// Base of every character. Hurt takes health away and a pawn whose health runs out dies;
	/// dying and DelayedDeSpawn both end in DeSpawn.
	/// </summary>
	public class Pawn : BaseObject, IDestructible
	{
		#region Fields

		[SerializeField]
		private float m_health = 1.0f;
		[SerializeField]
		private int m_score = 0;

		/// <summary>
		/// Velocity from outside the character's own movement (jumps along links, pushes); the
		/// controllers add it to their movement each update.
		/// </summary>
		[NonSerialized]
		public Vector3 externalVelocity = Vector3.zero;

		private int m_killedByID = -1;
		private bool m_isDeSpawning;
		private Collider m_colliderComponent;

		#endregion

		#region Properties

		public bool isDeSpawning
		{
			get { return m_isDeSpawning; }
		}

		public Collider colliderComponent
		{
			get { return m_colliderComponent; }
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public int score
		{
			get { return m_score; }
		}

		public int killedByID
		{
			get { return m_killedByID; }
		}

		public GameObject go
		{
			get { return gameObject; }
		}

		#endregion

		#region Unity Methods

		protected override void Awake()
		{
			base.Awake();
			m_colliderComponent = GetComponent<Collider>();
		}

		#endregion

		#region IDestructible

		public bool IsAlive()
		{
			return m_health > 0.0f;
		}

		public virtual void Hurt(float damage, bool forced = false, GameObject owner = null, int weaponID = -1, bool noFlash = false, bool heavyDamage = false, bool noCooldown = false, bool noSound = false)
		{
			if (!IsAlive())
			{
				return;
			}

			m_killedByID = weaponID;
			m_health -= damage;

			if (!IsAlive())
			{
				Die();
			}
		}

		public virtual void Die()
		{
			m_health = 0.0f;
			DeSpawn();
		}

		#endregion

		#region DeSpawn

		/// <summary>
		/// Coroutine, started by the caller: despawns the pawn after delay seconds. isDeSpawning is
		/// set at once, so a second request can be refused while this one waits.
		/// </summary>
		public IEnumerator DelayedDeSpawn(float delay)
		{
			m_isDeSpawning = true;
			yield return new WaitForSeconds(delay);
			m_isDeSpawning = false;
			DeSpawn();
		}

		protected virtual void DeSpawn()
		{
			Destroy(base.gameObject);
		}

		#endregion
	}
}
