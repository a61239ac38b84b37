/*
 * Keeps presence components as a stack, with the last one added treated as current, and forwards
 * changes to the presence API created in Init. Adding an instance already in the list moves it to
 * the top. Removing one reports the new top to the API if any remain. Update needs Init to have
 * run first.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Sellaren.SelveNex;

namespace Sellaren {

	public class PresenceManager : IPlatformDependent {
		public delegate string Localize( string textId, UnityEngine.SystemLanguage language );

		#region VARIABLES

		DummyPresenceApi m_api;

		protected SystemLanguage[] supportedLanguages = {
			SystemLanguage.English,
		};

		List<PresenceInstance>		m_presenceList = new List<PresenceInstance>();

		#endregion

		#region public functions
		public void Init() {
			m_api = new DummyPresenceApi( supportedLanguages, LocalizeText );
			m_api.Init();
		}

		public void Update() {
			m_api.Update();
		}

		public bool AddPresence( PresenceInstance presence ) {
			if( presence == null ) {
				return false;
			}

			// Removing the earlier entry before adding ensures each instance appears once and ends
			// up on top.
			if( m_presenceList.Contains( presence ) ) {
				m_presenceList.RemoveAll( item => item == presence );
			}

			m_presenceList.Add( presence );
			// Before Init, the list still changes, but the API is not notified.
			if( m_api != null ) {
				m_api.PresenceChanged( presence );
			}
			return true;
		}

		public bool RemovePresence( PresenceInstance presence ) {
			if( m_presenceList.Count > 0 && m_presenceList.Contains( presence ) ) {
				m_presenceList.RemoveAll( item => item == presence );
				// When the list becomes empty, no change is reported.
				if( m_presenceList.Count > 0 ) {
					if( m_api != null ) {
						m_api.PresenceChanged( m_presenceList[m_presenceList.Count - 1] );
					}
				}
				return true;
			}
			return false;
		}

		public PresenceInstance GetCurrentPresence() {
			if( m_presenceList.Count > 0 ) {
				return m_presenceList[m_presenceList.Count - 1];
			}
			return null;
		}

		/// <summary>
		/// Returns a copy of the id itself, so text is not translated for any language.
		/// </summary>
		protected virtual string LocalizeText( string textId, SystemLanguage language ) {
			return string.Copy( textId );
		}
		#endregion
	}
}
