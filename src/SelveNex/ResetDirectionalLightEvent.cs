/*
 * Logs the sender's name, or null, and asks the light manager to reset the directional lights
 * whenever triggered.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class ResetDirectionalLightEvent : TriggerEvent 
	{
		public override void Trigger(Collider collider, GameObject sender) 
		{
			Debug.Log("Trigger directional Light Reset! sender: " + (sender != null ? sender.name : "null"));
			Singleton<LightManager>.Instance.ResetLightDirectionalLights();
		}
	}
}
