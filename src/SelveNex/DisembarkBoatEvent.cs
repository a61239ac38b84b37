/*
 * Disembarks the boat that enters at the configured dock and anchor. SetDock and SetAnchor let
 * other code change that destination.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class DisembarkBoatEvent : BoatEmbarkmentEvent
	{
		[SerializeField]
		Dock m_dock;

		[SerializeField]
		BoatAnchor m_boatAnchor;

		public override void Trigger( Collider collider, GameObject sender )
		{
			// Assumes the collider carries a Boat component. It is not null-checked.
			Boat boat = collider.gameObject.GetComponent< Boat >();
			boat.Disembark( m_dock, m_boatAnchor );
		}

		public void SetDock( Dock dock )
		{
			m_dock = dock;
		}

		public void SetAnchor( BoatAnchor anchor )
		{
			m_boatAnchor = anchor;
		}
	}
}
