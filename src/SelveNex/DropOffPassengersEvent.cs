/*
 * A disembark-style prompt that appears only when the boat carries passengers of the configured
 * type. Accepting hands the passengers to the drop-off manager at this dock and anchor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
	public class DropOffPassengersEvent : DisembarkBoatPromptEvent
	{
		[SerializeField]
		PassengerType m_passengerType;

		[SerializeField]
		Objective m_acceptedObjective;

		[SerializeField]
		SidequestPassengerDropoffManager m_dropOffManager;

		public override void Trigger( Collider collider, GameObject sender )
		{
			Boat boat = collider.GetComponent< Boat >();
			// Boats without matching passengers never see the prompt.
			if ( boat == null || !boat.HasPassengers( m_passengerType ) )
				return;
			
			// Unlike the base Trigger, no paused-boat check is made here.
			if(boat.captain && boat.captain.IsOnABoat() )
			{
				if( show )
					ShowPrompt();
				else
					HidePrompt();
			}
		}

		protected override void HandleAcceptPrompt()
		{
			HidePrompt();
			// Does not change the game region, unlike the base handler.
			SelveNexGame.ATInstance.boat.DropOffPassengers( m_dropOffManager, m_passengerType, m_acceptedObjective, dock.transform, anchor.transform );
		}

	}
}
