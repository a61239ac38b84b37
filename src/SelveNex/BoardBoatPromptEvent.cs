/*
 * Shows or hides a board-the-boat prompt when the party leader touches the trigger, depending on
 * `show`. Accepting the prompt boards the stored pawn at this dock and anchor. While the prompt is
 * up, the leader's jumping is turned off, and hiding the prompt turns it back on.
 */
using System;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class BoardBoatPromptEvent : BoatEmbarkmentEvent
	{

		[Header( "Prompt" )]

		[HideInInspector, SerializeField]
		public bool show;

		[HideInInspector, SerializeField]
		public Dock dock;

		[HideInInspector, SerializeField]
		public BoatAnchor anchor;

		[HideInInspector]
		public string text = "TID_InputAction_Board_Boat";

		ATPlayerPawn m_triggerPawn;

		protected override void Start()
		{
			// Must be set before base.Start. The base uses it to stay active only while the game
			// is not in the boat state, and to react to later state changes.
			m_onLandTrigger = true;
			base.Start();
		}

		public override void Trigger( Collider collider, GameObject sender )
		{
			ATPlayerPawn player = collider.GetComponent< ATPlayerPawn >();
			if( player != null && player.IsLeader )
			{
				if ( show )
				{
					// Passengers are placed before the prompt appears. The boolean result is not
					// used here.
					PlacePassengersOnBoat();
				}
				// The pawn is kept so that HandleAcceptPrompt and HidePrompt later act on the same
				// controller.
				m_triggerPawn = player;
				if ( show )
					ShowPrompt();
				else
					HidePrompt();
			}
		}

		/// <summary>
		/// Walks the party and adds each member's carried sidequest passenger to the boat. It
		/// returns true as soon as one cannot be added, which skips the remaining members, and
		/// false otherwise.
		/// </summary>
		private bool PlacePassengersOnBoat()
		{
			Party party = SelveNexGame.ATInstance.party;
			int membersCount = party.members.Count;
			for ( int i = 0; i < membersCount; ++i )
			{
				ATPlayerPawn member = party.members[i];
				if( member != null && member.currentPickup != null && member.currentPickup is SidequestPassengerPickup )
				{
					SidequestPassengerPickup pickupItem = member.currentPickup as SidequestPassengerPickup;

					// If adding passenger fails(not enough space on the boat)
					if ( !member.AddPassengerToBoat( pickupItem ) )
					{
						return true;
					}
				}
			}
			return false;
		}

		private void HandleAcceptPrompt()
		{
			HidePrompt();

			// Passes false where BoardBoatEvent passes its no-fades flag, and gives the dock and
			// anchor set on this event.
			SelveNexGame.ATInstance.boat.Board( m_triggerPawn, false, dock, anchor, true );
		}

		private void ShowPrompt()
		{
			Singleton< InGameUI >.Instance.ExplorationHUD.ShowPrompt( text, Prompt.Button.Action, HandleAcceptPrompt );
			// Jumping is turned off so the same button press can go to the prompt. HidePrompt
			// turns it back on.
			m_triggerPawn.GetController().currentControlState.jumpingEnabled = false;
		}

		private void HidePrompt()
		{
			m_triggerPawn.GetController().currentControlState.jumpingEnabled = true;
			Singleton< InGameUI >.Instance.ExplorationHUD.HidePrompt( false );
		}
	}
}
