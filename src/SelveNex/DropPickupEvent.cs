/*
 * Makes the party put down the pickups they carry.
 */
using UnityEngine;
using Sellaren.SelveNex;

namespace Sellaren.SelveNex
{
	public class DropPickupEvent : TriggerEvent
	{
		public override void Trigger( Collider collider, GameObject sender )
		{
			SelveNexGame.ATInstance.party.PutdownPickups();
		}
	}
}
