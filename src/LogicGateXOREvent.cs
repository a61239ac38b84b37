/*
 * Fires its handlers only on the first passing trigger after Start; later triggers raise m_active
 * without firing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren
{
	public class LogicGateXOREvent : EventTriggerBase
	{
		/// <summary>
		/// Counts passing triggers and is reset to zero only in Start, so the handlers fire at most
		/// once per Start.
		/// </summary>
		private int m_active;
		private List<GameObject> m_listeners = new List<GameObject>();

		protected override void Start()
		{
			base.Start();

			m_active = 0;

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
				m_active++;

				if (m_active == 1)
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
