#pragma warning disable 649
using UnityEngine;


namespace Sellaren.SelveNex
{
	/// <summary>
	/// Fires only after every required member has entered at least once.
	/// </summary>
	public class PartyCheckEvent : ATEventTrigger
	{

		/// <summary>
		/// Set these to the party members that need to have passed through this trigger before it activates
		/// </summary>
		[Tooltip( "Set these to the party members that need to have passed through this trigger before it activates" )]
		[SerializeField, Sellaren.EnumFlags]
		ATPlayerPawn.PlayerType m_requiredPartyMembers;

		ATPlayerPawn.PlayerType m_seenPartyMembers;

		protected override bool CanTrigger( Collider collider )
		{
			if ( base.CanTrigger( collider ) )
			{
				ATPlayerPawn player = collider.gameObject.GetComponent<ATPlayerPawn>();
				if ( player != null )
				{
					// Entries are remembered even if the required set is not yet complete; the set
					// is never cleared.
					m_seenPartyMembers |= player.playerType;

					if ( ( m_seenPartyMembers & m_requiredPartyMembers ) == m_requiredPartyMembers  )
					{
						return true;
					}
				}
			}

			return false;
		}

	}
}
