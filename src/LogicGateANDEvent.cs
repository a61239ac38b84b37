/*
 * Acts as an AND gate: triggers that register with it become listeners, and its handlers fire once
 * every listener has triggered it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren
{
	public class LogicGateANDEvent : EventTriggerBase
	{
		private List<GameObject> m_listeners = new List<GameObject>();

		protected override void Start()
		{
			base.Start();

			if (this.handlers.Count == 0)
			{
				Object.Destroy(this.gameObject);

				return;
			}

			for (int i = 0; i < this.handlers.Count; i++)
			{
				this.handlers[i].RegisterEventTrigger(this.gameObject);
			}
		}

		public override void Trigger(Collider collider, GameObject sender)
		{
			if (this.CanTrigger(collider))
			{
				// Removal is permanent, so once the list is empty every later passing trigger
				// fires the handlers again; with no listeners the first trigger fires at once.
				m_listeners.Remove(sender);
				if (m_listeners.Count == 0)
				{
					this.CallTriggers(this.m_handlersCallDelay, this.handlers, collider);
				}
			}
		}

		public override void RegisterEventTrigger(GameObject eventTrigger)
		{
			m_listeners.Add(eventTrigger);
		}
	}
}
