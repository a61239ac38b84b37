/*
 * Tells the party to cancel standing ground whenever triggered.
 */
using UnityEngine;
using Sellaren.SelveNex;

namespace Sellaren.SelveNex
{
	public class CancelStandGroundEvent : TriggerEvent
	{
		public override void Trigger( Collider collider, GameObject sender )
		{
			SelveNexGame.ATInstance.party.CancelStandGround();
		}
	}
}
