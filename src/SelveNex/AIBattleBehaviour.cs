/*
 * Rules for enemy AI combat. Each rule is built for one pawn and takes the battle controller when
 * it is constructed. IsAvailable reports whether the rule applies, and SelectTarget picks a pawn
 * for an action. The shared SelectTarget keeps a preferred pawn when it is usable. Otherwise it
 * draws a random candidate from the team the action aims at.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sellaren.SelveNex
{
	public abstract class AIBattleBehaviour
	{
		protected BattleController m_battle;

		protected IBattlePawn m_owner;
	    public AICombatBehaviourTypes behaviourType;

		public AIBattleBehaviour(IBattlePawn owner, AICombatBehaviourTypes type)
		{
			m_owner = owner;
			behaviourType = type;
			m_battle = SelveNexGame.ATInstance.battleController;
		}

		public abstract bool IsAvailable();

		public virtual IBattlePawn SelectTarget(TargetableAction action, IBattlePawn preferableTarget = null)
		{
			IBattlePawn pawn = null;

			// The preferred pawn is kept only if it is alive, or the action can target the dead,
			// and it has neither the Skunk item effect nor the Sleepy bunk effect.
			if (preferableTarget != null && (preferableTarget.isAlive || action.canSeeDeadPeople) 
	            && !preferableTarget.info.CheckItemEffect(ItemEffectType.Skunk) && !preferableTarget.info.CheckBunkEffect(BunkEffectType.Sleepy))
			{
				pawn = preferableTarget;
			}
			else
			{
				List<IBattlePawn> availablepawns = new List<IBattlePawn>(4);
				// Friendly actions draw from enemyTeam and every other target type draws from
				// playerTeam. Neither pass below filters out dead pawns.
				List<IBattlePawn> checkPawns = action.targetType == TargetType.Friendly ? m_battle.enemyTeam : m_battle.playerTeam;

				int count = checkPawns.Count;
				for (int i = 0; i < count; ++i)
				{
	                //Only add pawns that don't have the skunk item effect, unless there is no one,
	                //in which case we'll check again in a second later and add the skunked people.
	                if (!checkPawns[i].info.CheckItemEffect(ItemEffectType.Skunk) && !checkPawns[i].info.CheckBunkEffect(BunkEffectType.Sleepy))
					{
						availablepawns.Add(checkPawns[i]);
					}
				}

				// The second pass lets Sleepy pawns in but still never Skunked ones. For example,
				// three pawns that are all Sleepy, one of them also Skunked, leave two candidates.
				if (availablepawns.Count == 0)
				{
					for (int i = 0; i < count; ++i)
					{
						if (!checkPawns[i].info.CheckItemEffect(ItemEffectType.Skunk))
						{
							availablepawns.Add(checkPawns[i]);
						}
					}
				}

				int availableCount = availablepawns.Count;
	            // With no candidate at all, pawn stays null and null is returned.
	            if (availableCount > 0)
	            {
	                int randomNumber = Singleton<Game>.Instance.random.Range(0, availableCount);
	                pawn = availablepawns[randomNumber];
	            }
	        }

			return pawn;
		}
	}
}
