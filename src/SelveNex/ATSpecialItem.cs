/*
 * A special item asset whose effect depends on its SpecialItemType. Battery adds m_strength action
 * points through the battle controller, HeartSwitch adds nothing here, and each remaining type
 * applies a matching item effect for m_turns to every target. Every type then runs the base
 * UseItem for inventory, sound and VFX.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex 
{
	[CreateAssetMenu(menuName = "SelveNex/Inventory/Special Item")]
	public class ATSpecialItem : ATInventoryItem
	{
		public enum SpecialItemType
		{
			HeartSwitch,
			Battery,
			Stunk,
			ReversoDust,
			DoubleTurn,
			CheaperActions,
			RandomOne,
			Inspiration
		}

		[SerializeField]
		private SpecialItemType m_specialItemType;
		[SerializeField]
		private int m_turns;
		[SerializeField]
		private int m_strength;
		[SerializeField]
		private bool m_affectAll;

		public override int size
		{
			get { return m_affectAll ? 4 : 1; }
		}

		public override float UseItem(IBattlePawn instigator, List<IBattlePawn> targets)
		{
			switch (m_specialItemType)
			{
				case SpecialItemType.HeartSwitch:
					break;

				case SpecialItemType.Battery:
					// Battery ignores targets, so the boost is applied once however many pawns
					// were chosen.
					SelveNexGame.ATInstance.battleController.BoostActionPoints(m_strength);
					break;

				case SpecialItemType.Stunk:
					for (int i = 0; i < targets.Count; i++)
					{
						targets[i].info.ApplyItemEffect(instigator, ItemEffectType.Skunk, m_turns);
					}
					break;

				case SpecialItemType.ReversoDust:
					for (int i = 0; i < targets.Count; i++)
					{
						targets[i].info.ApplyItemEffect(instigator, ItemEffectType.Reverso, m_turns);
					}
					break;

				case SpecialItemType.DoubleTurn:
					for (int i = 0; i < targets.Count; i++)
					{
						// Unlike the other effects, DoubleTurn passes an extra value of 1.
						targets[i].info.ApplyItemEffect(instigator, ItemEffectType.DoubleTurn, m_turns, 1);
					}
					break;

				case SpecialItemType.CheaperActions:
					for (int i = 0; i < targets.Count; i++)
					{
						targets[i].info.ApplyItemEffect(instigator, ItemEffectType.CheapActions, m_turns);
					}
					break;
				case SpecialItemType.RandomOne:
					for (int i = 0; i < targets.Count; i++)
					{
						targets[i].info.ApplyItemEffect(instigator, ItemEffectType.RandomOne, m_turns);
					}
					break;
				case SpecialItemType.Inspiration:
					for (int i = 0; i < targets.Count; i++)
					{
						// Inspiration is applied as the JamesBaxter effect type.
						targets[i].info.ApplyItemEffect(instigator, ItemEffectType.JamesBaxter, m_turns);
					}
					break;
			}
			return base.UseItem(instigator, targets);
		}

		public override IBattlePawn SetAITarget(IBattlePawn owner)
		{
			// Unlike healing items, no health check is made: selfish users always target
			// themselves, boss boosters target the boss, and others pick a random pawn from
			// enemyTeam.
			AICombatBehaviourTypes type = (owner.info as AIPawnInfo).itemsBehaviour.behaviourType;
			if (type == AICombatBehaviourTypes.SelfishBooster)
			{
				return owner;
			}
			else if (type == AICombatBehaviourTypes.BossBooster)
			{
				return SelveNexGame.ATInstance.battleController.boss;
			}
			else
			{
				var team = SelveNexGame.ATInstance.battleController.enemyTeam;
				int randomAllyIndex = SelveNexGame.ATInstance.random.Range(0, team.Count);
				return team[randomAllyIndex];
			}
		}
	}
}
