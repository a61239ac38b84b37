/*
 * Each late update, sets this object's local position to a serialized target's world position plus
 * a fixed offset.
 */
using UnityEngine;

namespace Sellaren
{
	public class Follow : BaseObject, ILateUpdateObject 
	{
		[SerializeField]
		private Transform m_target;
		[SerializeField]
		private Vector3 m_offset;

		protected override void Awake()
		{
			base.Awake();
			// Registered once in Awake and unregistered in OnDestroy.
			Singleton<UpdateManager>.Instance.RegisterLateUpdate(this);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			// Unregistering is skipped when no UpdateManager instance exists, as during teardown.
			if(Singleton<UpdateManager>.HasInstance) 
			{
				Singleton<UpdateManager>.Instance.UnregisterLateUpdate(this);
			}
		}

		public void DoLateUpdate()
		{
			transform.localPosition = m_target.transform.position + m_offset;
		}
	}
}
