/*
 * Forwards Play to whichever of two serialized LipSync components is selected. Awake selects the
 * Jake one, and a null selection makes Play do nothing.
 */
using RogoDigital.Lipsync;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class JakeLipSync : LipSync
	{
		[SerializeField]
		private LipSync m_jakeLipSync = null;
		[SerializeField]
		private LipSync m_jakeXLipSync = null;

		private LipSync m_currentLipSync = null;

		protected override void Awake()
		{
			this.SetJakeAsLipSync();
		}

		public void SetJakeAsLipSync()
		{
			// The selector methods only swap the reference, so a switch takes effect at the next
			// Play call.
			this.m_currentLipSync = m_jakeLipSync;
		}

		public void SetJakeXAsLipSync()
		{
			this.m_currentLipSync = m_jakeXLipSync;
		}

		public override void Play(LipSyncData dataFile)
		{
			if (m_currentLipSync != null)
			{
				m_currentLipSync.Play(dataFile);
			}
		}
	}
}
