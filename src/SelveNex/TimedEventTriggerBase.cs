using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// Starts timed handler lists: each handler fires once its time has passed since StartEvents,
	/// a time of 0 or less at once.
	/// </summary>
	public class TimedEventTriggerBase : EventTriggerBase
	{
		private class PendingEvent
		{
			public float timeLeft;
			public TriggerEvent handler;
			public Collider collider;
		}

		private List<PendingEvent> m_pendingEvents = new List<PendingEvent>();
		private List<PendingEvent> m_dueEvents = new List<PendingEvent>();

		protected void StartEvents(List<TimedEvent.TimedTrigger> events, Collider collider = null)
		{
			for (int i = 0; i < events.Count; i++)
			{
				if (events[i].handler == null)
				{
					continue;
				}

				if (events[i].time <= 0f)
				{
					events[i].handler.Trigger(collider, gameObject);
				}
				else
				{
					PendingEvent pending = new PendingEvent();
					pending.timeLeft = events[i].time;
					pending.handler = events[i].handler;
					pending.collider = collider;
					m_pendingEvents.Add(pending);
				}
			}
		}

		public override void DoUpdate()
		{
			base.DoUpdate();

			if (m_pendingEvents.Count == 0)
			{
				return;
			}

			for (int i = 0; i < m_pendingEvents.Count; i++)
			{
				m_pendingEvents[i].timeLeft -= UpdateManager.deltaTime;
				if (m_pendingEvents[i].timeLeft <= 0f)
				{
					m_dueEvents.Add(m_pendingEvents[i]);
				}
			}

			// Due handlers are taken out before they fire, so a handler that starts events again
			// does not change the list being walked.
			for (int i = 0; i < m_dueEvents.Count; i++)
			{
				m_pendingEvents.Remove(m_dueEvents[i]);
			}
			for (int i = 0; i < m_dueEvents.Count; i++)
			{
				if (m_dueEvents[i].handler != null)
				{
					m_dueEvents[i].handler.Trigger(m_dueEvents[i].collider, gameObject);
				}
			}
			m_dueEvents.Clear();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			m_pendingEvents.Clear();
		}
	}
}
