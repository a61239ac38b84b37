/*
 * Gives the pawn a chance to adopt its guarded behaviour that depends on its health fraction. The
 * chance is highest at half health and falls toward both full and empty health.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class AIBattleBehaviour_Guarded : AIBattleBehaviour
	{
		#region fields

		private List<BattleAction> m_specialAbililies;

		#endregion

		#region initialization

		public AIBattleBehaviour_Guarded(IBattlePawn owner) : base(owner, AICombatBehaviourTypes.Guarded)
		{
		}

		#endregion

		#region public

		public override bool IsAvailable()
		{
			float current_prcnt = SelveNexGame.ATInstance.random.value;

			// Above half health the threshold is the missing fraction. At 80% health a roll must
			// be 0.2 or less, while at 30% health it must be 0.3 or less.
			if (m_owner.info.currentHealthPrcnt > 0.5f)
			{
				return current_prcnt <= (1f - m_owner.info.currentHealthPrcnt);
			}

			return current_prcnt <= m_owner.info.currentHealthPrcnt;
		}

		#endregion

		#region protected
		#endregion

		#region private
		#endregion
	}
}
