using UnityEngine;

namespace Sellaren
{
	/// <summary>
	/// The values of the master mixer's reverb effect, each written to the exposed mixer parameter
	/// of the same name. The defaults are the effect's own: a dry room with no reverb.
	/// </summary>
	[System.Serializable]
	public class ReverbSettings
	{
		[Tooltip("Room effect level at mid frequencies, in mB")]
		public float room = -10000.0f;
		[Tooltip("Relative room effect level at high frequencies, in mB")]
		public float roomHF = 0.0f;
		[Tooltip("Reverberation decay time at low frequencies, in seconds")]
		public float decayTime = 1.0f;
		[Tooltip("Decay HF ratio: high-frequency to low-frequency decay time")]
		public float decayHF = 0.5f;
		[Tooltip("Early reflections level relative to room effect, in mB")]
		public float reflections = -10000.0f;
		[Tooltip("Initial reflection delay time, in seconds")]
		public float reflectDelay = 0.02f;
		[Tooltip("Late reverberation level relative to room effect, in mB")]
		public float reverb = 0.0f;
		[Tooltip("Late reverberation delay time relative to the first reflection, in seconds")]
		public float reverbDelay = 0.04f;
		[Tooltip("Reference high frequency, in Hz")]
		public float HFRef = 5000.0f;
		[Tooltip("Relative room effect level at low frequencies, in mB")]
		public float roomLF = 0.0f;
		[Tooltip("Reference low frequency, in Hz")]
		public float LFRef = 250.0f;
	}
}
