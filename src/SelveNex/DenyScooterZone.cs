/*
 * While the party leader is inside this zone, the scooter is not allowed. Entering it disallows
 * the scooter and stops the leader's scooter, and leaving it allows the scooter again.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class DenyScooterZone : MonoBehaviour
	{
		public void OnTriggerEnter( Collider other )
		{
			ATPlayerPawn player = other.gameObject.GetComponent< ATPlayerPawn >();
			// Non-leader pawns and other colliders are ignored, so followers walking through
			// change nothing.
			if ( player && player.IsLeader )
			{
				SelveNexGame instance = SelveNexGame.ATInstance;
				instance.AllowScooter( false );
				instance.party.leader.StopScooter( true );
			}
		}

		private void OnTriggerExit( Collider other )
		{
			ATPlayerPawn player = other.gameObject.GetComponent< ATPlayerPawn >();
			if ( player && player.IsLeader )
			{
				SelveNexGame instance = SelveNexGame.ATInstance;
				instance.AllowScooter( true );
			}
		}
	}
}
