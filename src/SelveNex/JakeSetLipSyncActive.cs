/*
 * Each time its object is enabled, this points the parent JakeLipSync at the Jake or JakeX source
 * chosen in the inspector, so activating a model's object selects that model's lip sync.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class JakeSetLipSyncActive : MonoBehaviour
	{
		private enum LipSyncType
		{
			Jake,
			JakeX
		}
		[SerializeField]
		private LipSyncType m_lipSyncType = LipSyncType.Jake;

		private JakeLipSync m_jakeLipSync = null;

		private void Awake()
		{
			// The lookup runs once, and GetComponentInParent also checks this object. A null
			// result makes every OnEnable a no-op.
			this.m_jakeLipSync = this.GetComponentInParent<JakeLipSync>();
		}

		private void OnEnable()
		{
			if (this.m_jakeLipSync != null)
			{
				switch (m_lipSyncType)
				{
					case LipSyncType.Jake:
						this.m_jakeLipSync.SetJakeAsLipSync();
						break;
					case LipSyncType.JakeX:
						this.m_jakeLipSync.SetJakeXAsLipSync();
						break;
				}
			}
		}
	}
}
