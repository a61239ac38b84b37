/*
 * Sets every listed combat squad to friendly or hostile when triggered.
 */
#pragma warning disable 649
using UnityEngine;
using Sellaren.SelveNex;

namespace Sellaren.SelveNex
{
	public class ChangeFriendlinessEvent : TriggerEvent
	{
		[SerializeField]
		CombatSquad[] m_squadsToChange;

		[SerializeField]
		bool m_becomeFriendly = true;
		public override void Trigger( Collider collider, GameObject sender )
		{
			int count = m_squadsToChange.Length;
			for ( int i = 0; i < count; ++i )
			{
				// Empty array slots are skipped, so unassigned entries do nothing.
				if( m_squadsToChange[i] != null ) 
				{
					m_squadsToChange[ i ].SetFriendliness( m_becomeFriendly );
				}
			}
		}
	}
}
