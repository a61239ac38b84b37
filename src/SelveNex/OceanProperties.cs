using UnityEngine;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// Reads the wave setup of the water material, so code can find the height of the water
	/// surface at a point the way the water shader moves its vertices: two crossing sine waves,
	/// scaled by the wave height Poseidon sets and moved by the time it feeds the shader.
	/// </summary>
	public class OceanProperties
	{
		private const float DefaultWaveLength = 10.0f;
		private const float DefaultWaveSpeed = 1.0f;

		private Material m_waterMaterial;
		private int m_externalTimeID;
		private float m_waveNumber;
		private float m_waveSpeed;

		public OceanProperties(Material waterMaterial)
		{
			m_waterMaterial = waterMaterial;
			m_externalTimeID = Shader.PropertyToID("_ExternalTime");

			int waveLengthID = Shader.PropertyToID("_WaveLength");
			int waveSpeedID = Shader.PropertyToID("_WaveSpeed");
			float waveLength = waterMaterial.HasProperty(waveLengthID) ? waterMaterial.GetFloat(waveLengthID) : DefaultWaveLength;
			m_waveSpeed = waterMaterial.HasProperty(waveSpeedID) ? waterMaterial.GetFloat(waveSpeedID) : DefaultWaveSpeed;
			m_waveNumber = 2.0f * Mathf.PI / waveLength;
		}

		/// <summary>
		/// The water surface height above Poseidon's level at x/z, at the time last fed to the
		/// shader.
		/// </summary>
		private float GetWaveHeight(Poseidon poseidon, float x, float z)
		{
			float time = m_waterMaterial.GetFloat(m_externalTimeID) * m_waveSpeed;
			float wave = (Mathf.Sin(x * m_waveNumber + time) + Mathf.Sin(z * m_waveNumber * 0.7f + time * 1.3f)) * 0.5f;
			return poseidon.waveHeight * wave;
		}

		/// <summary>
		/// Returns the position moved up or down onto the water surface; x and z are kept.
		/// </summary>
		public Vector3 GetHeightAdjusted(Poseidon poseidon, Vector3 position)
		{
			position.y = poseidon.transform.position.y + GetWaveHeight(poseidon, position.x, position.z);
			return position;
		}
	}
}
