/*
 * Hides all tutorials on the game's tutorial object when triggered.
 */
using UnityEngine;
using Sellaren.SelveNex;

namespace Sellaren.SelveNex
{
	public class HideTutorialEvent : TriggerEvent
	{
		public override void Trigger( Collider collider, GameObject sender )
		{
			SelveNexGame.ATInstance.tutorial.HideTutorials();
		}
	}
}
