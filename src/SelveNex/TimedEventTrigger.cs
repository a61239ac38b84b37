using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// Trigger volume that starts its enter events when an object that passes CanTrigger enters,
	/// and its exit events when one leaves; Trigger starts the enter events without a volume.
	/// </summary>
	public class TimedEventTrigger : TimedEventTriggerBase
	{
		[HideInInspector, SerializeField]
		public List<TimedEvent.TimedTrigger> enterEvents = new List<TimedEvent.TimedTrigger>();
		[HideInInspector, SerializeField]
		public List<TimedEvent.TimedTrigger> exitEvents = new List<TimedEvent.TimedTrigger>();

		public override void Trigger(Collider collider, GameObject sender)
		{
			TryToTriggerEnterEvents(collider);
		}

		protected virtual void OnTriggerEnter(Collider collider)
		{
			TryToTriggerEnterEvents(collider);
		}

		protected virtual void OnTriggerExit(Collider collider)
		{
			TryToTriggerExitEvents(collider);
		}

		protected void TryToTriggerEnterEvents(Collider collider)
		{
			if (CanTrigger(collider))
			{
				// The base handlers run with the enter events, so both kinds of lists work here.
				CallTriggers(m_handlersCallDelay, handlers, collider);
				StartEvents(enterEvents, collider);
			}
		}

		protected void TryToTriggerExitEvents(Collider collider)
		{
			if (CanTrigger(collider))
			{
				StartEvents(exitEvents, collider);
			}
		}
	}
}
