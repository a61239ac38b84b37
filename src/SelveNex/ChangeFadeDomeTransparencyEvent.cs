/*
 * Shows or hides the interrogation dome. When it is shown, the dome material's `_Opacity` is set
 * to the configured darkness.
 */
using UnityEngine;
using Sellaren.SelveNex;

namespace Sellaren.SelveNex
{
	public class ChangeFadeDomeTransparencyEvent : TriggerEvent
	{

		[Header("Interrogation Dome")]
		[SerializeField]
		public GameObject m_interrogationDome;

		[SerializeField]
		public MeshRenderer m_domeRenderer;

		[SerializeField]
		public float m_domeDarkness;

		[SerializeField]
		public bool m_enable;

		public override void Trigger( Collider collider, GameObject sender )
		{
			m_interrogationDome.SetActive( m_enable );
			if ( m_enable )
			{
				// Renderer.material gives this renderer its own material instance, so other
				// objects sharing the material keep their opacity.
				m_domeRenderer.material.SetFloat( "_Opacity", m_domeDarkness );
			}
		}
	}
}
