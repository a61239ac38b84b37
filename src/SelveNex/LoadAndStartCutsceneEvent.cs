/*
 * Runs the starting events, spawns the cutscene wrapper prefab as a child and starts it. When the
 * cutscene finishes, it runs the finished events and destroys the instance. Nothing happens if no
 * prefab is assigned.
 */
using UnityEngine;
using Sellaren.SelveNex;

namespace Sellaren.SelveNex
{
	public class LoadAndStartCutsceneEvent : TriggerEvent
	{
		[SerializeField]
		CutsceneWrapper m_cutsceneWrapper;
		CutsceneWrapper m_instantiatedCutsceneWrapper;

		public TriggerEvent[] cutsceneStartingEvents = new TriggerEvent[0];
		public TriggerEvent[] cutsceneFinishedEvents = new TriggerEvent[0];

		public override void Trigger( Collider collider, GameObject sender )
		{
			Debug.Log( "[INTRO] Trigger!" );

			if ( m_cutsceneWrapper != null )
			{
				for( int i = 0; i < cutsceneStartingEvents.Length; ++i )
				{
					// Chained events get a null collider and this object as sender. Array entries
					// must not be null.
					cutsceneStartingEvents[i].Trigger( null, gameObject );
				}

				Debug.Log( "[INTRO] Instantiate cutscene" );
				m_instantiatedCutsceneWrapper = Instantiate< CutsceneWrapper >( m_cutsceneWrapper, this.transform );

				// The handler is subscribed before StartCutscene, so a cutscene that ends at once
				// is still handled.
				m_instantiatedCutsceneWrapper.OnCutsceneFinished += HandleCutsceneFinished;

				Debug.Log( "[INTRO] Start cutscene" );

				m_instantiatedCutsceneWrapper.StartCutscene();
			}
		}

		private void HandleCutsceneFinished()
		{
			// Unsubscribed first so the handler runs only once per instance.
			m_instantiatedCutsceneWrapper.OnCutsceneFinished -= HandleCutsceneFinished;
			for( int i = 0; i < cutsceneFinishedEvents.Length; ++i )
			{
				cutsceneFinishedEvents[i].Trigger( null, gameObject );
			}

			Destroy( m_instantiatedCutsceneWrapper );
		}
	}
}
