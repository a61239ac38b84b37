/*
 * Pauses or resumes the game's boat, depending on the serialized flag, whenever triggered.
 */
using UnityEngine;
using Sellaren.SelveNex;

namespace Sellaren.SelveNex
{
	public class PauseBoatEvent : TriggerEvent
	{
		[SerializeField]
		bool m_pause = true;

		public override void Trigger( Collider collider, GameObject sender )
		{
			if ( m_pause )
				SelveNexGame.ATInstance.boat.Pause();
			else
				SelveNexGame.ATInstance.boat.Resume();
		}
	}
}
