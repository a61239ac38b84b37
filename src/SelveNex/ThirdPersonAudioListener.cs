/*
 * Keeps this listener object on the line from the parent camera to the point the camera focuses
 * on. It updates in late update through the UpdateManager, registering in Awake and unregistering
 * in OnDestroy.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class ThirdPersonAudioListener : BaseObject, ILateUpdateObject
	{
		public AudioListener audioListener;

		private CameraController	m_camera;

		[SerializeField]
		[Range(0.0f, 1.0f)]
		private float m_normalisedDistanceToTarget;

		public bool	OverrideDefault = false;

		protected override void Awake()
		{
			base.Awake();

			Singleton<UpdateManager>.Instance.RegisterLateUpdate(this);
			m_camera = GetComponentInParent<CameraController>();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if(Singleton<UpdateManager>.HasInstance)
			{
				Singleton<UpdateManager>.Instance.UnregisterLateUpdate(this);
			}
		}

		public void DoLateUpdate()
		{
			// When set, the position is left for other code to drive.
			if(OverrideDefault)
			{
				return;
			}
			Vector3 focusPoint;
			if(m_camera.Target != null)
			{
				focusPoint = m_camera.Target.position;
			}
			else
			{
				focusPoint = m_camera.LookAtPoint;
			}
			// 0 puts the listener at the camera and 1 at the focus point. For example, a camera at
			// z 0, a target at z 10 and a value of 0.3 give z 3.
			transform.position = Vector3.Lerp(m_camera.transform.position, focusPoint, m_normalisedDistanceToTarget);
		}
	}
}
