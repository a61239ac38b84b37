/*
 * Plays a particle effect, then hides it again or returns it to a pool when the effect runs out.
 * Awake sets up the lifetime and the starting state. PlayVFX starts playback and arms a timeout.
 * AttachToNeck makes Update keep the effect between an owner's neck and the camera. Stop ends the
 * effect at once and returns it to the pool.
 */
namespace Sellaren.SelveNex
{
	using UnityEngine;

	public class ATVFXObject : BaseObject
	{

		[SerializeField]
		private bool				m_activateOnAwake;
		[SerializeField]
		private float				m_cameraOffset;
		[SerializeField]
		private VFXPool.ObjectType	m_objectType;

		private ParticleSystem		m_particleSystem;
		private int					m_poolType;
		private float				m_duration = 1f;
		private float				m_timeout;
		private PawnInfo			m_owner;
		private Transform			m_camera;

		protected override void Awake()
		{
			base.Awake();

			if (m_objectType != VFXPool.ObjectType.None)
			{
				// A type set in the inspector picks the pool; otherwise m_poolType stays 0 until
				// PlayVFX sets it.
				m_poolType = (int)m_objectType;
			}

			m_particleSystem = GetComponent<ParticleSystem>();

			if (m_particleSystem)
			{
				// A non-looping system lives for its main duration. A looping one keeps the 1
				// second default, and Update is switched off.
				if (!m_particleSystem.main.loop)
				{
					m_duration = m_particleSystem.main.duration;
				}
				else
				{
					enabled = false;
				}
			}

			// With activate-on-awake the effect plays right away with Update off, so no timeout is
			// armed and m_timeout stays 0.
			if (!m_activateOnAwake)
			{
				gameObject.SetActive(false);
			}
			else
			{
				if (m_particleSystem)
				{
					m_particleSystem.Play();
				}

				enabled = false;
			}
		}

		public float PlayVFX(int type)
		{
			// Pass -1 to make Update deactivate the object instead of returning it to a pool.
			m_poolType = type;

			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}

			if (m_particleSystem)
			{
				m_particleSystem.Play();

				if (!m_particleSystem.main.loop)
				{
					// For example, time 10 and duration 2.5 give a timeout of 12.5; Update checks
					// it only while this component is enabled.
					m_timeout = UpdateManager.time + m_duration;
				}
			}

			return m_duration;
		}

		public void AttachToNeck(PawnInfo owner)
		{
			m_owner = owner;
			m_camera = Singleton<CameraController>.Instance.GetComponent<Camera>().transform;
			// Enabling the component lets Update follow the owner.
			enabled = true;
		}

		public void Stop()
		{
			m_particleSystem.Stop();
			m_owner = null;
			Singleton<VFXPool>.Instance.ReturnToPool(m_poolType, this);
		}

		private void Update()
		{
			if (m_owner)
			{
				// Places the effect m_cameraOffset units from the neck toward the camera: neck
				// (0,1,0), camera (0,1,10) and offset 0.5 give (0,1,0.5).
				transform.position = m_owner.neck.position + ((m_camera.position - m_owner.neck.position).normalized * m_cameraOffset);
			}

			if (m_timeout > 0f && UpdateManager.time >= m_timeout)
			{
				m_owner = null;

				// Non-negative types go back to the pool; -1 from PlayVFX just hides the object.
				if (m_poolType >= 0)
				{
					Singleton<VFXPool>.Instance.ReturnToPool(m_poolType, this);
				}
				else
				{
					gameObject.SetActive(false);
				}
			}
		}

	}

}
