using System.Collections.Generic;
using UnityEngine;

namespace Sellaren
{
	/// <summary>
	/// Base of the triggers that call their handlers through the EventManager; a trigger count of
	/// -1 lets it fire without limit, any other count is used up one call at a time.
	/// </summary>
	public class EventTriggerBase : TriggerEvent
	{
		[HideInInspector, SerializeField]
		public List<TriggerEvent> handlers = new List<TriggerEvent>();
		[SerializeField]
		protected float m_handlersCallDelay;
		[SerializeField]
		protected int m_triggerCount = -1;

		protected override void Start()
		{
			base.Start();

			handlers.RemoveAll((item)=>{ return item == null; });
		}

		public override void Trigger(Collider collider, GameObject sender)
		{
			if (this.CanTrigger(collider))
			{
				this.CallTriggers(this.m_handlersCallDelay, this.handlers, collider);
			}
		}

		protected virtual bool CanTrigger(Collider collider)
		{
			return this.enabled && m_triggerCount != 0;
		}

		protected void CallTriggers(float delay, List<TriggerEvent> eventHandlers, Collider collider)
		{
			if (m_triggerCount > 0)
			{
				m_triggerCount--;
			}
			Singleton<EventManager>.Instance.CallTriggers(delay, eventHandlers, collider, this.gameObject, false);
		}

		public void SetTriggerCount(int triggerCount)
		{
			m_triggerCount = triggerCount;
		}
	}
}
