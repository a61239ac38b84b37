/*
 * Platform backend that always reports success. Init stores the callback, the first Update invokes
 * it once with Success, pause is never reported, and taking pause ownership does nothing.
 */
using UnityEngine;


namespace Sellaren {
	public class DummyPlatformApi {
		#region private variables
		PlatformManager.OnInitialized		m_callback = null;
		bool m_callbackCalled = false;
		#endregion

		#region platformmanager interface
		public virtual void Init( PlatformManager.OnInitialized callback ) {
			m_callback = callback;
		}

		public virtual void Update() {
			if( !m_callbackCalled ) {
				// Set before invoking, so the callback runs at most once even if Update is
				// re-entered.
				m_callbackCalled = true;
				if( m_callback != null ) {
					m_callback( PlatformManager.Result.Success );
				}
			}
		}

		public virtual bool PlatformHasPaused() {
			return false;
		}

		public virtual void TakeOwnershipOfPause() {
		}
		#endregion

	}
}
