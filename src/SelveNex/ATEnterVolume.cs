/*
 * An enter trigger volume that passes each enter event unchanged to EnterVolume.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class ATEnterVolume : EnterVolume
	{
		protected override void OnTriggerEnter(Collider collider)
		{
			base.OnTriggerEnter(collider);
		}
	}
}
