using Sellaren.SelveNex;
using UnityEngine;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// Asks the light manager to fade out the directional light.
	/// </summary>
	public class FadeOutDirectionalLightEvent : TriggerEvent
	{
		[SerializeField]
		float m_fadeTime;

		[SerializeField]
		float m_intensity;

		public override void Trigger( Collider collider, GameObject sender )
		{
			// sender must not be null here, since its name is logged.
			Debug.Log( "Trigger Directional Light Fader! sender: " + sender.name );
			Singleton<LightManager>.Instance.FadeOutDirectionalLight( m_fadeTime, m_intensity );
		}
	}
}
