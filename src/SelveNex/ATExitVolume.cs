/*
 * An exit trigger volume that passes each exit event unchanged to ExitVolume.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class ATExitVolume : ExitVolume
	{
		protected override void OnTriggerExit(Collider collider)
		{
			base.OnTriggerExit(collider);
		}
	}
}
