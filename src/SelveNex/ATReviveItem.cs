/*
 * An item that either revives dead targets with a health percentage or, when m_antiSkronk is set,
 * applies the AntiSkronk item effect to them, then runs the shared base UseItem.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
	[CreateAssetMenu(menuName = "SelveNex/Inventory/Revive Item")]
	public class ATReviveItem : ATInventoryItem
	{
		[SerializeField]
		private int m_healthPercentage;
		[SerializeField]
		private bool m_antiSkronk;

		public override int priority
		{
			get { return 4; }
		}

		public override bool canSeeDeadPeople
		{
			get { return true; }
		}

		public override void Init()
		{
			base.Init();

			// Set after base.Init, which clears it.
			m_canSeeDeadPeople = true;
		}

		public override float UseItem(IBattlePawn instigator, List<IBattlePawn> targets)
		{
			for (int i = 0; i < targets.Count; i++)
			{
				if(m_antiSkronk)
				{
					targets[i].info.ApplyItemEffect(instigator, ItemEffectType.AntiSkronk, 10000, m_healthPercentage, BunkEffectType.All, AttackType.None);
				}
				else
				{
					targets[i].info.ReviveWithDelay(instigator, m_healthPercentage);
				}
			}
			return base.UseItem(instigator, targets);
		}

		public override IBattlePawn SetAITarget(IBattlePawn owner)
		{
			// The AntiSkronk variant targets the first living enemyTeam pawn not already under
			// that effect. The revive variant targets the first occupied enemy battle position
			// holding a dead pawn. Null means no pawn qualifies.
			if(m_antiSkronk)
			{
				var opponents = SelveNexGame.ATInstance.battleController.enemyTeam;
				for(int i = 0; i < opponents.Count; i++)
				{
					if(opponents[i].isAlive && !opponents[i].info.CheckItemEffect(ItemEffectType.AntiSkronk))
					{
						return opponents[i];
					}
				}
			}
			else
			{
				var team = SelveNexGame.ATInstance.battleController.enemyBattlePositions;
				for(int i = 0; i < team.Count; i++)
				{
					if(!team[i].isEmpty && !team[i].pawn.isAlive)
					{
						return team[i].pawn;
					}
				}
			}
			return null;
		}
	}
}
