/*
 * Applies a timed stat buff to every target, or a debuff when the item is flagged as a curse, and
 * chooses a target for the AI. Init aims curses at hostile pawns and other items at friendly ones.
 * UseItem maps the configured stat to an item effect type, applies it for m_turns turns at
 * m_strength, then returns the base result. SetAITarget uses the owner's items behaviour to pick a
 * pawn that lacks the matching buff effect, or returns null when none fits.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Sellaren.SelveNex
{
    [CreateAssetMenu(menuName = "SelveNex/Inventory/Buff or Curse Item")]
    public class ATBuffItem : ATInventoryItem
    {

        /// <summary>
        /// Selects which stat the item touches; UseItem and SetAITarget both switch on it.
        /// </summary>
        public enum BuffType
        {
            Agility,
            BasicAttack,
            SpecialAttack,
            Speed
        }
        [SerializeField]
        private BuffType m_buffType;
        [SerializeField]
        private bool m_curse;
        [SerializeField]
        private bool m_affectAll;
        [SerializeField]
        private int m_turns;
        [SerializeField]
        private int m_strength;

        public override int size
        {
            get
            {
                return m_affectAll ? 4 : 1;
            }
        }

        public override void Init()
        {
            base.Init();
            // Set after base.Init, so it takes the place of any target type set there.
            m_targetType = m_curse ? Sellaren.SelveNex.TargetType.Hostile : Sellaren.SelveNex.TargetType.Friendly;
        }
        public override float UseItem(IBattlePawn instigator, List<IBattlePawn> targets)
        {
            switch (m_buffType)
            {
                // m_curse picks the debuff only for Agility and BasicAttack; SpecialAttack and
                // Speed apply their buff in either case.
                case BuffType.Agility:
                    for (int i = 0; i < targets.Count; i++)
                    {
                        if (m_curse)
                        {
                            targets[i].info.ApplyItemEffect(instigator, ItemEffectType.AgilityDebuff, m_turns, m_strength, BunkEffectType.All, AttackType.None);
                        }
                        else
                        {
                            targets[i].info.ApplyItemEffect(instigator, ItemEffectType.AgilityBuff, m_turns, m_strength, BunkEffectType.All, AttackType.None);
                        }
                    }
                    break;
                case BuffType.BasicAttack:
                    for (int i = 0; i < targets.Count; i++)
                    {
                        if (m_curse)
                        {
                            targets[i].info.ApplyItemEffect(instigator, ItemEffectType.BasicAttackDefenceDeBuff, m_turns, m_strength, BunkEffectType.All, AttackType.None);
                        }
                        else
                        {
                            targets[i].info.ApplyItemEffect(instigator, ItemEffectType.BasicAttackBuff, m_turns, m_strength, BunkEffectType.All, AttackType.None);
                        }
                    }
                    break;
                case BuffType.SpecialAttack:
                    for (int i = 0; i < targets.Count; i++)
                    {
                        targets[i].info.ApplyItemEffect(instigator, ItemEffectType.SpecialAttackBuff, m_turns, m_strength, BunkEffectType.All, AttackType.None);
                    }
                    break;
                case BuffType.Speed:
                    for (int i = 0; i < targets.Count; i++)
                    {
                        targets[i].info.ApplyItemEffect(instigator, ItemEffectType.SpeedBoost, m_turns, m_strength, BunkEffectType.All, AttackType.None);
                    }
                    break;
                default:
                    break;
            }
            // Effects are applied before the base call, whose float is passed back unchanged.
            return base.UseItem(instigator, targets);
        }

        public override IBattlePawn SetAITarget(IBattlePawn owner)
        {
            // The as-cast gives null for an owner whose info is not AIPawnInfo, and the member
            // access then throws.
            var behaviour = (owner.info as AIPawnInfo).itemsBehaviour.behaviourType;
            // AgilityBuff stays as the value for the Agility case; each other kind maps to its own
            // buff effect type.
            var itemtype = ItemEffectType.AgilityBuff;
            switch (m_buffType)
            {
                case BuffType.Agility:
                    break;
                case BuffType.BasicAttack:
                    itemtype = ItemEffectType.BasicAttackBuff;
                    break;
                case BuffType.SpecialAttack:
                    itemtype = ItemEffectType.SpecialAttackBuff;
                    break;
                case BuffType.Speed:
                    itemtype = ItemEffectType.SpeedBoost;
                    break;
                default:
                    break;
            }
            if (behaviour == AICombatBehaviourTypes.SelfishBooster)
            {
                // A selfish owner targets itself only while it lacks the effect.
                return owner.info.CheckItemEffect(itemtype) ? null : owner;
            }
            else if (behaviour == AICombatBehaviourTypes.BossBooster)
            {
                var boss = SelveNexGame.ATInstance.battleController.boss;
                // With no boss the method falls through to null.
                if (boss != null)
                {
                    return boss.info.CheckItemEffect(itemtype) ? null : boss;
                }
            }
            else
            {
                // Any other behaviour gathers enemy team members without the effect and picks one
                // at random; three members with one already buffed leaves two options.
                var team = SelveNexGame.ATInstance.battleController.enemyTeam;
                var options = new List<IBattlePawn>(team.Count);
                for (int i = 0; i < team.Count; i++)
                {
                    if(!team[i].info.CheckItemEffect(itemtype))
                    {
                        options.Add(team[i]);
                    }
                }
                if(options.Count > 0)
                {
                    var chosenIndex = SelveNexGame.ATInstance.random.Range(0, options.Count);
                    return options[chosenIndex];
                }
            }
            return null;
        }
    }
}
