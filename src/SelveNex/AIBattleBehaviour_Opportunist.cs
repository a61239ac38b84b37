/*
 * A rule that applies while at least one player pawn is below full health. It picks the wounded
 * pawn with the lowest current health and hands it to the base selection as the preferred target.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class AIBattleBehaviour_Opportunist : AIBattleBehaviour
	{
	    public AIBattleBehaviour_Opportunist(IBattlePawn owner)
			: base (owner, AICombatBehaviourTypes.Opportunist)
		{
		}

		public override bool IsAvailable()
		{
			int count = m_battle.playerTeam.Count;
			for (int i = 0; i < count; ++i)
			{
				if (m_battle.playerTeam[i].info.currentHealthPrcnt < 1)
				{
					return true;
				}
			}

			return false;
		}

		public override IBattlePawn SelectTarget(TargetableAction action, IBattlePawn preferableTarget = null)
		{
			int newTarget = 0;
			int minimalHP = int.MaxValue;

			int count = m_battle.playerTeam.Count;
			for (int i = 0; i < count; ++i)
			{
				PawnInfo info = m_battle.playerTeam[i].info;

				// minimalHP holds the floored health. For example, 40.7 is stored as 40, and a
				// later 40.2 does not beat it. If no pawn is wounded, index 0 is passed as the
				// preferred target.
				if (info.currentHealthPrcnt < 1 && info.currentHealth < minimalHP)
				{
					minimalHP = Mathf.FloorToInt(info.currentHealth);
	                newTarget = i;
				}
			}

			return base.SelectTarget(action, m_battle.playerTeam[newTarget]);
		}
	}
}
