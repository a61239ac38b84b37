/*
 * Passes the chosen player-type flags to the game's CombineParty. By default all four party
 * members are selected.
 */
using UnityEngine;
using Sellaren.SelveNex;

namespace Sellaren.SelveNex
{
	public class CombinePartyEvent : TriggerEvent
	{
		[SerializeField, EnumFlags]
		ATPlayerPawn.PlayerType m_members =
			ATPlayerPawn.PlayerType.Finn|
			ATPlayerPawn.PlayerType.Jake|
			ATPlayerPawn.PlayerType.Marceline|
			ATPlayerPawn.PlayerType.BMO;
		public override void Trigger( Collider collider, GameObject sender )
		{
			SelveNexGame.ATInstance.CombineParty( m_members );
		}
	}
}
