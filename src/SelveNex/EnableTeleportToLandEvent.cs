/*
 * Updates the game's teleport-to-land flag. The new value is computed by Utils.GetNewValue from
 * m_newState and the current flag.
 */
using UnityEngine;
using Sellaren.SelveNex;

namespace Sellaren.SelveNex
{
	public class EnableTeleportToLandEvent : TriggerEvent
	{
		[SerializeField]
		private ChangeState m_newState;

		public override void Trigger( Collider collider, GameObject sender )
		{
			SelveNexGame.ATInstance.teleportToLandEnabled = Utils.GetNewValue( 
				m_newState, 
				SelveNexGame.ATInstance.teleportToLandEnabled );
		}
	}
}
