/*
 * A rule that applies only when none of the owner's special abilities is available, and then only
 * when a random roll is at most 0.8.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class AIBattleBehaviour_PowerMaker : AIBattleBehaviour
	{
		/// <summary>
		/// Holds the owner's own specialAbilities list by reference, so each IsAvailable call sees
		/// its current contents.
		/// </summary>
		private List<BattleAction> m_specialAbililies;

		public AIBattleBehaviour_PowerMaker(IBattlePawn owner)
			: base(owner, AICombatBehaviourTypes.PowerMaker)
		{
			m_specialAbililies = owner.battleActions.specialAbilities;
		}

		public override bool IsAvailable()
		{
			int count = m_specialAbililies.Count;
			for (int i = 0; i < count; ++i)
			{
				if (m_specialAbililies[i].isAvailable)
				{
					//There is a special ability available -> skip this rule
					return false;
				}
			}
	        return SelveNexGame.ATInstance.random.value <= 0.8f;
		}
	}
}
