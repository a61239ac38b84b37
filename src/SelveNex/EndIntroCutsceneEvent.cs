/*
 * Fires an intro-cutscene-ended event on the game's UI event bus.
 */
using UnityEngine;
using Sellaren.SelveNex;

namespace Sellaren.SelveNex
{
	public class EndIntroCutsceneEvent : TriggerEvent
	{

		public override void Trigger( Collider collider, GameObject sender )
		{
			SelveNexGame.ATInstance.uiEventBus.FireEvent(new ATUIEvent.IntroCutsceneEndedEvent());
		}
	}
}
