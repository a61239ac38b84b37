/*
 * Starts or stops BMO's torch on the party's BMO, depending on the serialized flag, whenever
 * triggered.
 */
#pragma warning disable 649
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class ActivateBMOTorchEvent : TriggerEvent
	{
		[SerializeField]
		bool activate;

		public override void Trigger(Collider collider, GameObject sender)
		{
			if (activate)
				SelveNexGame.ATInstance.party.bmo.StartBMOTorch();
			else
				SelveNexGame.ATInstance.party.bmo.StopBMOTorch();
		}
	}
}
