/*
 * Presence backend whose constructor and methods all do nothing, so the calls PresenceManager
 * makes have no effect beyond its own list.
 */
using UnityEngine;


namespace Sellaren {
	class DummyPresenceApi {

		#region public functions
		public DummyPresenceApi( UnityEngine.SystemLanguage[] supportedLanguages, PresenceManager.Localize localize ) {
		}

		public void Init() {
		}

		public void PresenceChanged( PresenceInstance presence ) {
		}

		public void ClearPresence( User user ) {
		}

		public void Update() {
		}
		#endregion
	}
}
