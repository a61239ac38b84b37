/*
 * Shows or hides a disembark prompt when a boat with a captain on board, and not paused, touches
 * the trigger. Accepting disembarks at the dock and anchor and sets the game region.
 */
using System;
using UnityEngine;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// m_onLandTrigger is left false here. The base therefore keeps this object active only while
	/// the game is in the boat state.
	/// </summary>
	public class DisembarkBoatPromptEvent : BoatEmbarkmentEvent
	{

		[HideInInspector, SerializeField]
		public bool show;

		[HideInInspector, SerializeField]
		public Dock dock;

		[HideInInspector, SerializeField]
		public BoatAnchor anchor;

		[HideInInspector]
		public string text = "TID_InputAction_Disembark_Boat";

		[Tooltip("This should be set to the region that will be entered upon disembarking the boat")]
		[SerializeField]
		protected GameRegion gameRegion;

		public GameRegion GameRegion
		{
			get { return gameRegion; }
		}

		public override void Trigger( Collider collider, GameObject sender )
		{
			Boat boat = collider.GetComponent< Boat >();
			if(boat && boat.captain && boat.captain.IsOnABoat() && !boat.isPaused)
			{
				if( show )
					ShowPrompt();
				else
					HidePrompt();

			}
		}

		protected void ShowPrompt()
		{
			Singleton< InGameUI >.Instance.ExplorationHUD.ShowPrompt( text, Prompt.Button.Action, HandleAcceptPrompt );
		}

		protected void HidePrompt()
		{
			Singleton< InGameUI >.Instance.ExplorationHUD.HidePrompt( false );
		}

		/// <summary>
		/// Virtual so subclasses can replace what accepting the prompt does, while reusing
		/// ShowPrompt and HidePrompt.
		/// </summary>
		protected virtual void HandleAcceptPrompt()
		{
			HidePrompt();
			SelveNexGame at = SelveNexGame.ATInstance;
			Boat boat = at.boat;
			boat.Disembark( dock, anchor );
			// The region is assigned only after Disembark is called.
			at.gameRegion = gameRegion;
		}
	}
}
