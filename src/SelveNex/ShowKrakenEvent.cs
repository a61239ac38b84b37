/*
 * On trigger, makes the Kraken appear at the reference point, or at this object when no reference
 * is set. It does this only if an instance exists.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class ShowKrakenEvent : TriggerEvent
	{
		[SerializeField]
		private Transform m_appearPointRef;

		public override void Trigger(Collider collider, GameObject sender)
		{
			if(Kraken.HasInstance)
			{
				Kraken.Instance.Appear(m_appearPointRef != null ? m_appearPointRef.position : transform.position);
			}
		}
	}
}
