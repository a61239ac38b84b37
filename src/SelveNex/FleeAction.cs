/*
 * An escape command costing two action points. Player pawns may flee when escape is allowed and
 * enough points remain. Other pawns get a random chance that rises as their whole team weakens.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class FleeAction : BattleAction
	{
	    public FleeAction(IBattlePawn pawn)
			: base (pawn, BattleActionType.Flee, "Flee", "TID_Combat_Menu_Main_Flee")
		{
		}

		public override int cost
		{
			get { return 2; }
		}

		public override bool isAvailable
		{
			get
			{
				// For non-player pawns, each read rolls again, so two reads in a row can disagree.
				return TryFlee();
			}
		}

		public override void ExecuteAction (EndActionCallBack endAction)
		{
			base.ExecuteAction(endAction);
			m_battle.ChangeActionPoints(-2);
		}

		private bool TryFlee()
		{
			if (!m_battle.canEscapeFromTheFight || m_owner.info.CheckBunkEffect(BunkEffectType.Sleepy | BunkEffectType.FlipOut))
			{
				return false;
			}

			if (m_owner.team == Team.Player)
			{
				bool enoughActionPoints = cost <= m_battle.actionPoints;
				return enoughActionPoints;
			}

			//Our chances to flee are incremental, depending how much weaker the enemies are.
			float chance = 1.0f;
			float targetPercentage = 0.5f;

			// Every enemy must be able to flee and be at or below half health, and each adds a
			// factor of (0.5 - health) * 2. For example, enemies at 25% and 40% give 0.5 * 0.2 =
			// 0.1. An enemy at exactly 50% makes the chance 0, and an empty team leaves it at 1.
			int count = m_battle.enemyTeam.Count;
			for (int i = 0; i < count; ++i)
			{
				if (!m_battle.enemyTeam[i].info.canFlee)
				{
					return false;
				}

				float healthPercentage = m_battle.enemyTeam[i].info.currentHealthPrcnt;
				if (healthPercentage > targetPercentage)
				{
					return false;
				}

				chance *= (((targetPercentage - healthPercentage) * 2.0f));
			}

			if (chance > 0)
			{
				float random = SelveNexGame.ATInstance.random.value;
				if (random <= chance)
				{
					return true;
				}
			}

			return false;
		}
	}
}
