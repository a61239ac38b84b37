/*
 * Drives platform startup and per-frame updates through a SteamPlatformApi. Init creates the API
 * and hands it OnApiInitialized. When the API reports in, the dependents registered so far are
 * initialized, then OnInitializedEvent subscribers and the Init callback are notified. Update
 * ticks the API every frame, but ticks dependents only after initialization.
 */
using System.Collections.Generic;

using UnityEngine;

using Sellaren.SelveNex;


namespace Sellaren {
	public class PlatformManager {
		public delegate void OnInitialized( PlatformManager.Result result );
		public event OnInitialized OnInitializedEvent;
		public enum Result {
			Success = 0,
			Fail
		}

		public delegate void SystemPause( bool paused );
		public event SystemPause OnSystemPause;

		#region Variables
		SteamPlatformApi		m_api;
		public SteamPlatformApi api{ get { return m_api; } }

		bool m_apiInitialized;
		public bool initialized { get { return m_apiInitialized; } }
		OnInitialized			m_callback;

		List<IPlatformDependent> m_platformDependents = new List<IPlatformDependent>();

		#endregion

		#region PlatformManager Interface
		/// <summary>
		/// Dependents registered after initialization never get Init from this class.
		/// </summary>
		public void RegisterPlatformDependent( IPlatformDependent platformDependent ) {
			m_platformDependents.Add( platformDependent );
		}

		public void Init( OnInitialized callback ) {
			m_api = new SteamPlatformApi();
			m_callback = callback;
			m_api.Init( OnApiInitialized );
		}

		public void Update() {
			if( m_api != null ) {
				m_api.Update();
				if( m_apiInitialized ) {
					for( int i=0, length = m_platformDependents.Count; i<length; i++ ){
						m_platformDependents[i].Update();
					}
				}
			}
		}

		/// <summary>
		/// Marks the API as initialized whatever result is passed.
		/// </summary>
		void OnApiInitialized( PlatformManager.Result result ) {
			m_apiInitialized = true;
			
			for( int i=0, length = m_platformDependents.Count; i<length; i++ ){
				m_platformDependents[i].Init();
			}

			if( OnInitializedEvent != null ) {
				OnInitializedEvent(result);
			}
			if( m_callback != null ) {
				// Cleared before invoking, so the Init callback fires at most once.
				OnInitialized temp = m_callback;
				m_callback = null;
				temp( result );
			}
		}
		#endregion

		#region Pause
		public void DoSystemPause( bool paused ) {
			if( OnSystemPause != null ) {
				OnSystemPause( paused );
			}
		}

		/// <summary>
		/// Requires Init to have run, because m_api is created there.
		/// </summary>
		public bool PlatformHasPaused() {
			return m_api.PlatformHasPaused();
		}

		public void TakeOwnershipOfPause() {
			m_api.TakeOwnershipOfPause();
		}
		#endregion

	}
}
