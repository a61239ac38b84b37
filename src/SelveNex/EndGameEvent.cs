/*
 * Starts the game's ending cutscene when triggered.
 */
using Sellaren.SelveNex;

namespace Sellaren.SelveNex
{
	public class EndGameEvent : TriggerEvent
	{
		public override void Trigger( UnityEngine.Collider collider, UnityEngine.GameObject sender )
		{
			SelveNexGame.ATInstance.StartEndingCutscene();
		}
	}
}
