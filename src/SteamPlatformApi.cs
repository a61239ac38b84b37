/*
 * Platform backend that waits for SteamManager. Init stores the callback, and the first Update
 * after SteamManager.Initialized turns true invokes it once with Success. The pause query always
 * returns false.
 */
using UnityEngine;


namespace Sellaren {
	public class SteamPlatformApi {
		#region private variables
		PlatformManager.OnInitialized		m_callback = null;
		bool m_callbackCalled = false;
		#endregion

		#region platformmanager interface
		public virtual void Init( PlatformManager.OnInitialized callback ) {
			m_callback = callback;
		}

		public virtual void Update() {
			// Polled on every Update until Steam reports initialized. The flag then stops any
			// further invocations.
			if( !m_callbackCalled && SteamManager.Initialized ) {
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
