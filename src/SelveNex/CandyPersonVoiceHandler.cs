/*
 * Voice handler that, once a configured quest is completed, plays a second meet-player event in
 * place of the base one; with no quest set it behaves as the base.
 */
using UnityEngine;

namespace Sellaren.SelveNex {
	public class CandyPersonVoiceHandler : ATVoiceHandler {
		[SerializeField]
		private Quest m_useSecondEventAfterQuest = null;
		[SerializeField]
		private string m_sndMeetPlayerEvent2 = null;
		/// <summary>
		/// Holds int.MinValue until SetupAudioEvents resolves the voice identifier concatenated
		/// with the event suffix.
		/// </summary>
		private int m_sndMeetPlayerEvent2ID = int.MinValue;

		protected override void SetupAudioEvents(string voiceIdentifier) {
			base.SetupAudioEvents(voiceIdentifier);
			m_sndMeetPlayerEvent2ID = Fabric.EventManager.GetIDFromEventName(voiceIdentifier + m_sndMeetPlayerEvent2);
		}

		protected override void PostMeetPlayerEvent() {
			if (m_useSecondEventAfterQuest == null) {
				base.PostMeetPlayerEvent();
				return;
			}

			QuestLog questLog = SelveNexGame.ATInstance.playerProgress.questLog;
			// Quest completion is read from the game's quest log each time the event is posted.
			if (questLog.HasCompletedQuest(m_useSecondEventAfterQuest)) {
				Fabric.EventManager.Instance.PostEvent(m_sndMeetPlayerEvent2ID, Fabric.EventAction.PlaySound, gameObject);
				return;
			}

			base.PostMeetPlayerEvent();
		}
	}
}
