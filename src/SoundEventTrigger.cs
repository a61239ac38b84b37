/*
 * A trigger that posts one Fabric event. Awake resolves the name to an ID, and Trigger plays that
 * event, or stops it when m_sfxStopEvent is set. A 2D event is posted with no GameObject,
 * otherwise on this trigger's own object. An empty name turns the trigger off.
 */
using Fabric;
using UnityEngine;
namespace Sellaren
{
	public class SoundEventTrigger : TriggerEvent
	{
		[SerializeField]
		private string m_sfxEvent;
		[SerializeField]
		private bool m_sfxStopEvent;
		[SerializeField]
		private bool m_sfxIs2D;

		private int m_sfxEventID;

		private bool m_hasAudioEvent;

		protected override void Awake()
		{
			base.Awake();

			m_hasAudioEvent = !string.IsNullOrEmpty(m_sfxEvent);

			if (m_hasAudioEvent)
			{
				m_sfxEventID = Fabric.EventManager.GetIDFromEventName(m_sfxEvent);
			}
		}

		public override void Trigger(Collider collider, GameObject sender)
		{
			if (m_hasAudioEvent)
			{
				if (m_sfxIs2D)
				{
					Fabric.EventManager.Instance.PostEvent(m_sfxEventID, (m_sfxStopEvent ? EventAction.StopSound : EventAction.PlaySound));
				}
				else
				{
					Fabric.EventManager.Instance.PostEvent(m_sfxEventID, (m_sfxStopEvent ? EventAction.StopSound : EventAction.PlaySound), null, gameObject);
				}
			}
		}
	}
}
