/*
 * Voice handler that, once a configured quest is completed, plays a second meet-NPC event in place
 * of the base one; with no quest set it behaves as the base.
 */
using UnityEngine;

namespace Sellaren.SelveNex {
	public class FirePersonVoiceHandler : ATVoiceHandler {
		[SerializeField]
		private Quest m_useSecondEventAfterQuest = null;
		[SerializeField]
		private string m_sndMeetNPCEvent2 = null;
		/// <summary>
		/// Holds int.MinValue until SetupAudioEvents resolves the voice identifier concatenated
		/// with the event suffix.
		/// </summary>
		private int m_sndMeetNPCEvent2ID = int.MinValue;

		protected override void SetupAudioEvents(string voiceIdentifier) {
			base.SetupAudioEvents(voiceIdentifier);
			m_sndMeetNPCEvent2ID = Fabric.EventManager.GetIDFromEventName(voiceIdentifier + m_sndMeetNPCEvent2);
		}

		protected override void PostMeetNPCEvent() {
			if (m_useSecondEventAfterQuest == null) {
				base.PostMeetNPCEvent();
				return;
			}

			QuestLog questLog = SelveNexGame.ATInstance.playerProgress.questLog;
			// Quest completion is checked on every post, so the switch takes effect as soon as the
			// quest log changes.
			if (questLog.HasCompletedQuest(m_useSecondEventAfterQuest)) {
				Fabric.EventManager.Instance.PostEvent(m_sndMeetNPCEvent2ID, Fabric.EventAction.PlaySound, gameObject);
				return;
			}

			base.PostMeetNPCEvent();
		}
	}
}
