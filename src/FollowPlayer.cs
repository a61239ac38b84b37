/*
 * Keeps this object at the player pawn's position plus a serialized offset, applied each late
 * update. In Awake it asks the Game singleton for the player through a callback. The first
 * callback registers for late updates, and later ones only change the target. OnDestroy undoes
 * both hookups while their singletons still exist.
 */
using UnityEngine;

namespace Sellaren
{
	public class FollowPlayer : BaseObject, ILateUpdateObject 
	{
		private Transform m_target;
		[SerializeField]
		private Vector3 m_offset;

		protected override void Awake()
		{
			base.Awake();
			Singleton<Game>.Instance.GetPlayer(HandlePlayerChanged);
		}

		void HandlePlayerChanged(Pawn pawn)
		{
			// Registers only while there is no target yet, so repeated player changes do not
			// register twice.
			if(m_target == null) 
			{
				Singleton<UpdateManager>.Instance.RegisterLateUpdate(this);
			}
			m_target = pawn.transform;
		}

		public void DoLateUpdate()
		{
			// Skips frames before the first player callback has set a target.
			if(m_target != null && transform != null) 
			{
				transform.localPosition = m_target.transform.position + m_offset;
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			if(Singleton<UpdateManager>.HasInstance) 
			{
				Singleton<UpdateManager>.Instance.UnregisterLateUpdate(this);
			}

			if(Singleton<Game>.HasInstance) 
			{
				Singleton<Game>.Instance.UnRegisterFromGetPlayer(HandlePlayerChanged);
			}
		}
	}
}
