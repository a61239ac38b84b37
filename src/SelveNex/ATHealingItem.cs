/*
 * A healing item asset that either heals its targets at once or, when m_turns is nonzero, applies
 * a healing effect over that many turns. It then hands off to the base UseItem for inventory,
 * sound and VFX. SetAITarget picks a pawn for an AI user from its item behaviour type, and returns
 * null when no pawn is low enough on health.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sellaren.SelveNex
{
	[CreateAssetMenu(menuName = "SelveNex/Inventory/Healing Item")]
	public class ATHealingItem : ATInventoryItem
	{
		[SerializeField]
		private bool m_healAll;
		[SerializeField]
		private int m_healingPercentage;
		[SerializeField]
		private int m_turns;

		/// <summary>
		/// An all-target item reports size 4; a single-target one reports 1.
		/// </summary>
		public override int size
		{
			get { return m_healAll ? 4 : 1; }
		}
		
		public override int priority
		{
			get { return 2; }
		}

		public int healingPercentage
		{
			get { return m_healingPercentage; }
		}

		/// <summary>
		/// Instant heals skip the base check, so they stay available even in a tutorial battle
		/// whose director has items turned off.
		/// </summary>
		public override bool isAvailable
		{
			get { return m_turns == 0 ? true : base.isAvailable; }
		}

		public override float UseItem(IBattlePawn instigator, List<IBattlePawn> targets)
		{
			for (int i = 0; i < targets.Count; i++)
			{
				if (m_turns == 0)
				{
					targets[i].info.TryHeal(instigator, m_healingPercentage, false, true);
				}
				else
				{
					targets[i].info.ApplyItemEffect(instigator, ItemEffectType.Healing, m_turns, m_healingPercentage, BunkEffectType.All, AttackType.None);
				}
			}
			return base.UseItem(instigator, targets);
		}

		public override IBattlePawn SetAITarget(IBattlePawn owner)
		{
			AICombatBehaviourTypes type = (owner.info as AIPawnInfo).itemsBehaviour.behaviourType;
			if (type == AICombatBehaviourTypes.SelfishBooster)
			{
				// Health fraction is compared to 0.5. At exactly 0.5 the owner still heals itself,
				// while the team branch below needs strictly less than 0.5.
				return owner.info.currentHealthPrcnt > 0.5f ? null : owner;
			}
			else if (type == AICombatBehaviourTypes.BossBooster)
			{
				var boss = SelveNexGame.ATInstance.battleController.boss;
				if (boss != null)
				{
					// With no boss the code falls through to return null.
					return boss.info.currentHealthPrcnt > 0.5f ? null : boss;
				}
			}
			else
			{
				var team = SelveNexGame.ATInstance.battleController.enemyTeam;
				var teamWithLowHealthPercentage = new List<IBattlePawn>(team.Count);
				for (int i = 0; i < team.Count; i++)
				{
					if (team[i].info.currentHealthPrcnt < 0.5f)
					{
						teamWithLowHealthPercentage.Add(team[i]);
					}
				}
				if(teamWithLowHealthPercentage.Count > 0)
				{
					int randomAllyIndex = SelveNexGame.ATInstance.random.Range(0, teamWithLowHealthPercentage.Count);
					return teamWithLowHealthPercentage[randomAllyIndex];
				}
			}
			return null;
		}
	}
}
