using System.Collections;
using UnityEngine;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// Base for triggers that are live only on land or only on the boat, following game state
	/// changes.
	/// </summary>
	public class BoatEmbarkmentEvent : TriggerEvent
	{
		protected bool m_onLandTrigger;

		protected override void Start()
		{
			base.Start();
			bool startedInState = !( SelveNexGame.ATInstance.inGameState == InGameState.Boat );
			// Active only when the current state matches the side this trigger serves.
			this.gameObject.SetActive( startedInState == m_onLandTrigger );
			SelveNexGame.ATInstance.OnGameStateChanged += OnGameStateChanged;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// On teardown the game may already be gone, so unsubscribe only if it still exists.
			if ( Singleton< Game >.HasInstance )
			{
				SelveNexGame.ATInstance.OnGameStateChanged -= OnGameStateChanged;
			}
		}

		public override void Trigger( Collider collider, GameObject sender )
		{
			// One-shot: deactivates itself after firing.
			gameObject.SetActive( false );
		}

		void OnGameStateChanged( InGameState newState, InGameState oldState )
		{
			// Check if we went to or from the boat
			if( newState == InGameState.Boat || oldState == InGameState.Boat )
			{
				bool isOnLand = !( newState == InGameState.Boat );

				// Going to or from land as desired for this trigger?
				if( isOnLand == m_onLandTrigger )
				{
					gameObject.SetActive( true );
					// Can't scale teleported objects in the same frame, so we hide the trigger
					StartCoroutine( EnableTrigger() );
				}
				else
				{
					StartCoroutine( DisableTrigger() );
				}
			}
		}

		IEnumerator EnableTrigger()
		{
			transform.localScale = Vector3.zero;
			yield return null;
			transform.localScale = Vector3.one;
		}

		/// <summary>
		/// Scaled to zero first so it stops overlapping at once, then deactivated a frame later.
		/// </summary>
		IEnumerator DisableTrigger()
		{
			transform.localScale = Vector3.zero;
			yield return null;
			gameObject.SetActive( false );
		}
	}
}
