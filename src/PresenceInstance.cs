/*
 * Scene component that adds itself to the game's presence manager on Start and removes itself on
 * destroy, but only while a Game singleton exists.
 */
using UnityEngine;

using Sellaren.SelveNex;


namespace Sellaren {
	[System.Serializable]
	public class PresenceInstance : MonoBehaviour {
		#region STEAM STRINGS

		[SerializeField] public string m_IDString;

		#endregion

		#region LIFETIME

		void Start() {
			SelveNexGame.ATInstance.presenceManager.AddPresence( this );
		}

		void OnDestroy() {
			if( Singleton<Game>.HasInstance ) {
				SelveNexGame.ATInstance.presenceManager.RemovePresence( this );
			}
		}
		#endregion
	}
}
