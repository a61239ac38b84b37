/*
 * Forces the assigned camera-zone manager to exit its camera zones. It does nothing if no manager
 * is assigned.
 */
using UnityEngine;
using Sellaren.SelveNex;

namespace Sellaren.SelveNex
{
	public class ForceStopCameraZonesEvent : TriggerEvent
	{
		[SerializeField]
		OverrideCameraZoneManager m_cameraManager;
		[SerializeField]
		bool m_disableCameraManageObject = true;

		public override void Trigger( Collider collider, GameObject sender )
		{
			if( m_cameraManager )
			{
				m_cameraManager.ForceExitCameraZones( m_disableCameraManageObject );
			}
		}
	}
}
