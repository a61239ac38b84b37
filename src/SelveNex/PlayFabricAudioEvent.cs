/*
 * Cutscene actor action that plays a Fabric event on the actor when triggered and stops the same
 * event on the actor when the action ends.
 */
using UnityEngine;

namespace Sellaren.SelveNex {
	[CinemaDirector.CutsceneItem("Audio Source", "Play Fabric Audio Event",
		CinemaDirector.CutsceneItemGenre.ActorItem
	)]
	public class PlayFabricAudioEvent : CinemaDirector.CinemaActorAction {
		[SerializeField]
		private string m_fabricEvent = null;
		private int m_fabricEventID = int.MinValue;

		private void Awake() {
			// The event name is resolved to an ID once here, so Trigger and End post by ID without
			// looking the name up again.
			m_fabricEventID = Fabric.EventManager.GetIDFromEventName(m_fabricEvent);
		}

		public override void Trigger(GameObject Actor) {
			Fabric.EventManager.Instance.PostEvent(m_fabricEventID, Fabric.EventAction.PlaySound, Actor);
		}

		public override void End(GameObject Actor) {
			Fabric.EventManager.Instance.PostEvent(m_fabricEventID, Fabric.EventAction.StopSound, Actor);
		}
	}
}
