using UnityEngine;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// The boat's single cannonball. It flies straight from the muzzle until it hits the kraken or
	/// something destructible, or until its missing time runs out and it drops into the water.
	/// While it is out it cannot be fired again.
	/// </summary>
	public class BoatCannonProjectile : BaseObject
	{
		[SerializeField]
		private float m_damage = 100.0f;

		private Vector3 m_velocity;
		private float m_missingTimer;
		private GameObject m_owner;

		/// <summary>
		/// The ball is hidden whenever it is not in flight, so a hidden ball is a loaded cannon.
		/// </summary>
		public bool CanBeFired()
		{
			return !gameObject.activeSelf;
		}

		public void Fire(Transform firingPosition, float speed, float missingTime, GameObject owner)
		{
			m_owner = owner;
			m_velocity = firingPosition.forward * speed;
			m_missingTimer = missingTime;

			transform.position = firingPosition.position;
			transform.forward = firingPosition.forward;
			gameObject.SetActive(true);
		}

		public override void DoUpdate()
		{
			float deltaTime = UpdateManager.deltaTime;
			transform.position += m_velocity * deltaTime;

			m_missingTimer -= deltaTime;
			if (m_missingTimer <= 0.0f)
			{
				// Nothing was hit in time: the shot splashes down where it is.
				Land((int)VFXPool.ObjectType.CannonballHitWater);
			}
		}

		private void OnTriggerEnter(Collider other)
		{
			// The boat that fired is never hit by its own shot.
			if (m_owner != null && other.transform.IsChildOf(m_owner.transform))
			{
				return;
			}

			Kraken kraken = other.GetComponentInParent<Kraken>();
			if (kraken != null)
			{
				kraken.Hit();
				Land((int)VFXPool.ObjectType.CannonballHitBoat);
				return;
			}

			IDestructible destructible = other.GetComponent<IDestructible>();
			if (destructible != null)
			{
				destructible.Hurt(m_damage, false, m_owner);
				Land((int)VFXPool.ObjectType.CannonballHitGround);
			}
		}

		private void Land(int vfxType)
		{
			ATVFXObject vfx = Singleton<VFXPool>.Instance.GetFromPool(vfxType, transform.position, false) as ATVFXObject;
			if (vfx != null)
			{
				vfx.PlayVFX(vfxType);
			}
			gameObject.SetActive(false);
		}
	}
}
