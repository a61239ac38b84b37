/*
 * Applies a BasicAttackTypeBuff that carries the configured attack type to each target for m_turns
 * turns, then returns the base result. Its SetAITarget never checks for an effect that is already
 * present.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Sellaren.SelveNex
{
    [CreateAssetMenu(menuName = "SelveNex/Inventory/Change Attack Type Item")]
    public class ATChangeAttackTypeItem : ATInventoryItem
    {

        [SerializeField]
        private AttackType m_attackType;
        [SerializeField]
        private int m_turns;
        
        public override float UseItem(IBattlePawn instigator, List<IBattlePawn> targets)
        {
            for (int i = 0; i < targets.Count; i++)
            {
                targets[i].info.ApplyItemEffect(instigator, ItemEffectType.BasicAttackTypeBuff, m_turns, 0, BunkEffectType.All, m_attackType);
            }
            return base.UseItem(instigator, targets);
        }

        public override IBattlePawn SetAITarget(IBattlePawn owner)
        {
            var behaviour = (owner.info as AIPawnInfo).itemsBehaviour.behaviourType;
            if (behaviour == AICombatBehaviourTypes.SelfishBooster)
            {
                return owner;
            }
            else if (behaviour == AICombatBehaviourTypes.BossBooster)
            {
                // Returned as is, so this can be null when there is no boss.
                return SelveNexGame.ATInstance.battleController.boss;
            }
            else
            {
                var team = SelveNexGame.ATInstance.battleController.enemyTeam;
                // Picks any enemy team member at random, whether already buffed or not.
                var chosenIndex = SelveNexGame.ATInstance.random.Range(0, team.Count);
                return team[chosenIndex];
            }
        }
    }
}
