/*
 * A trigger that drives the music singleton. Awake resolves the configured event name to an ID,
 * and Trigger starts, switches or stops that music event. The flags are checked in that order and
 * only the first one set acts, so start wins over switch and switch wins over stop. An empty event
 * name makes Trigger do nothing.
 */
using Fabric;
using UnityEngine;
namespace Sellaren
{
	public class MusicEventTrigger : TriggerEvent
	{
		[SerializeField]
		private string m_musicEvent;

		[SerializeField]
		private string m_musicComponent;

		[SerializeField]
		private bool m_isMusicStart;

		[SerializeField]
		private bool m_isMusicSwitch;

		[SerializeField]
		private bool m_isMusicStop;

		private int m_musicEventID;
		private bool m_hasAudioEvent;

		protected override void Awake()
		{
			base.Awake();

			m_hasAudioEvent = !string.IsNullOrEmpty(m_musicEvent);

			if (m_musicEvent != null)
			{
				m_musicEventID = Fabric.EventManager.GetIDFromEventName(m_musicEvent);
			}
		}

		public override void Trigger(Collider collider, GameObject sender)
		{
			if (m_hasAudioEvent)
			{
				if (m_isMusicStart)
				{
					MusicSystemController.Instance.PlayMusicEvent(m_musicEventID);
				}
				else if (m_isMusicSwitch && m_musicComponent != null)
				{
					MusicSystemController.Instance.SwitchMusicComponent(m_musicEventID, m_musicComponent);
				}
				else if (m_isMusicStop)
				{
					MusicSystemController.Instance.StopMusicEvent(m_musicEventID);
				}

			}
		}
	}
}
