/*
 * Stores reverb values set in the inspector, named after the exposed mixer parameters that
 * MixSystemController.SetReverbSettings writes, together with a flag for setting the reverb on
 * Awake.
 */
using Fabric;
using UnityEngine;

namespace Sellaren
{
	public class SoundFXReverbSet : MonoBehaviour
	{
		[SerializeField]
		private bool m_setReverbOnAwake;
		[SerializeField]
		private float m_fxRvbRoom;
		[SerializeField]
		private float m_fxRvbRoomHF;
		[SerializeField]
		private float m_fxRvbDecayTime;
		[SerializeField]
		private float m_fxRvbDecayHF;
		[SerializeField]
		private float m_fxRvbReflections;
		[SerializeField]
		private float m_fxRvbReflectDelay;
		[SerializeField]
		private float m_fxRvbReverb;
		[SerializeField]
		private float m_fxRvbReverbDelay;
		[SerializeField]
		private float m_fxRvbHFRef;
		[SerializeField]
		private float m_fxRvbRoomLF;
		[SerializeField]
		private float m_fxRvbLFRef;

	}
}
