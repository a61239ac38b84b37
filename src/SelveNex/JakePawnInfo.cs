/*
 * Exposes decoy figures read from the second ability's current upgrade powers, and prevents
 * dodging while the decoy state is set.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class JakePawnInfo : PlayerPawnInfo
	{
		private bool m_isInDecoyState = false;

		public float decoyBlockPercentage
		{
			get
			{
				return m_upgradeInfo.ability2.currentPower;
			}
		}

		public float decoyResistance
		{
			get
			{
				return m_upgradeInfo.ability2.currentPower2;
			}
		}

		public void SetDecoyState(bool decoy)
		{
			m_isInDecoyState = decoy;
		}

		public override bool TryDodge(AbilityAction ability)
		{
			// The && short-circuits, so in the decoy state base.TryDodge is never called and the
			// stored dodge flag is forced to false.
			m_dodgeNextAttack = !m_isInDecoyState && base.TryDodge(ability);
			return m_dodgeNextAttack;
		}
	}
}
