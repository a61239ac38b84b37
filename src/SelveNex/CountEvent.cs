/*
 * Counts how many times it has been triggered. On each trigger it fires every handler whose count
 * equals the new total, so a handler with count 3 fires on the third trigger.
 */
using UnityEngine;
using Sellaren.SelveNex;

namespace Sellaren.SelveNex
{
	[HelpURLAttribute( "http://docs.example/mediawiki/SelveNex/WikiDocs/SelveNex/Triggers/Events/CountEvent" )]
	public class CountEvent : TriggerEvent
	{
		[HideInInspector]
		[SerializeField]
		private CountTrigger[] m_events;

		private int m_count = 0;

		public override void Trigger( Collider collider, GameObject sender )
		{
			// The count is never reset. Each matching entry therefore fires once, and handlers
			// with a count of zero or less never fire.
			m_count++;
			for (int i = 0; i < m_events.Length; ++i)
			{
				if (m_events[i].count == m_count  && m_events[i].handler != null )
				{
					m_events[i].handler.Trigger( collider, this.gameObject );
				}
			}
		}
	}
}
