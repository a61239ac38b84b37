using UnityEngine;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// Moves its light's colour through a list of colours, blending from one to the next and
	/// starting over after the last. Disable it to set the light's colour by other means.
	/// </summary>
	[RequireComponent(typeof(Light))]
	public class DynamicLightColor : MonoBehaviour
	{
		[SerializeField]
		private Color[] m_colors = new Color[] { Color.white };

		[Tooltip("Seconds to blend from one colour to the next")]
		[SerializeField]
		private float m_blendDuration = 5.0f;

		private Light m_light;
		private float m_timer;

		private void Awake()
		{
			m_light = GetComponent<Light>();
		}

		private void Update()
		{
			m_timer = Mathf.Repeat(m_timer + UpdateManager.deltaTime, m_blendDuration * m_colors.Length);

			float position = m_timer / m_blendDuration;
			int from = (int)position % m_colors.Length;
			int to = (from + 1) % m_colors.Length;
			m_light.color = Color.Lerp(m_colors[from], m_colors[to], position - from);
		}
	}
}
