/*
 * Adds the scene pawn of the configured player type to the party as a non-leader and unlocks that
 * character in player progress.
 */
#pragma warning disable 649
using UnityEngine;
using Sellaren.SelveNex;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// This event adds the specified NPC to the player's party.
	/// </summary>
	public class NPCJoinPartyEvent : TriggerEvent
	{
		[SerializeField]
		ATPlayerPawn.PlayerType playerType = ATPlayerPawn.PlayerType.Marceline;
		public override void Trigger( Collider collider, GameObject sender )
		{
			// FindObjectsOfType returns only active objects, so an inactive pawn of this type is
			// not found and nothing happens.
			ATPlayerPawn[] pawns = FindObjectsOfType<ATPlayerPawn>();
		
			for ( int i = 0; i < pawns.Length; ++i )
			{
				if ( pawns[i].playerType == playerType )
				{
					SelveNexGame instance = SelveNexGame.ATInstance;
					pawns[i].SetLeader( false, true );
					instance.RegisterPartyMember( pawns[i] );

					instance.playerProgress.Unlock(playerType);

					// Only the first matching pawn joins.
					break;
				}
			}
		}
	}
}
