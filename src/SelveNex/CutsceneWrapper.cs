/*
 * Starts a cutscene by firing its start events with this GameObject. It forwards the cutscene's
 * finished notification to OnCutsceneFinished and destroys its own GameObject once the cutscene
 * closes.
 */
using CinemaDirector;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class CutsceneWrapper : MonoBehaviour
	{
		internal delegate void CutsceneFinishedHandler();
		internal CutsceneFinishedHandler OnCutsceneFinished;

		public TriggerEvent[] startEvents;
		public CinemaCutscene cutscene;

		internal void StartCutscene()
		{
			cutscene.OnCutsceneFinished += HandleCutsceneFinished;
			cutscene.OnCutsceneClosed += HandleCutsceneClosed;
			for(int index = 0; index < startEvents.Length; ++index)
			{
				startEvents[index].Trigger(null, gameObject);
			}
		}

		private void HandleCutsceneFinished()
		{
			// Each handler removes itself, so it fires once for each subscription made in
			// StartCutscene.
			cutscene.OnCutsceneFinished -= HandleCutsceneFinished;

			if(OnCutsceneFinished != null)
			{
				OnCutsceneFinished();
			}
		}

		private void HandleCutsceneClosed()
		{
			cutscene.OnCutsceneClosed -= HandleCutsceneClosed;
			Destroy(gameObject);
		}
	}
}
