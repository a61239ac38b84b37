#pragma warning disable 649
using UnityEngine;
namespace Sellaren.SelveNex
{
	/// <summary>
	/// Boards the boat directly, with no prompt, when a player pawn enters.
	/// </summary>
	public class BoardBoatEvent : BoatEmbarkmentEvent
	{
		/// <summary>
		/// determines if we want to use any fades when boarding the boat
		/// </summary>
		[SerializeField]
		bool m_noFadesBoarding;

		protected override void Start()
		{
			// Set before base Start, which uses it to decide whether this trigger is active on
			// land.
			m_onLandTrigger = true;
			base.Start();
		}


		public override void Trigger( Collider collider, GameObject sender )
		{
			ATPlayerPawn player = collider.gameObject.GetComponent< ATPlayerPawn >();
			if ( player != null )
			{
				SelveNexGame.ATInstance.boat.Board( player, m_noFadesBoarding, null, null, false );
			}
		}
	}
}
