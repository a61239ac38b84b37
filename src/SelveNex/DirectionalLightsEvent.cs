/*
 * Sets the light manager's directional-lights switch to this event's configured value.
 */
using UnityEngine;
using Sellaren.SelveNex;

namespace Sellaren.SelveNex
{
	public class DirectionalLightsEvent : TriggerEvent
	{
		[SerializeField]
		bool directionalLightsEnabled = true;

		public override void Trigger( Collider collider, GameObject sender )
		{
			Singleton<LightManager>.Instance.directionalLightsEnabled = directionalLightsEnabled;
		}
	}
}
