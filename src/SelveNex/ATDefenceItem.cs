/*
 * Grants a timed defensive item effect, configured by m_itemEffectType and m_attackType, to
 * targets that have neither that effect nor MegaShield. Each target that receives it also shows
 * the item title and gets a shield orb visual. Targets that already have either effect get a
 * no-effect pop-up instead. SetAITarget picks a pawn without the effect, following the owner's
 * behaviour the same way the buff item does.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Sellaren.SelveNex
{
    [CreateAssetMenu(menuName = "SelveNex/Inventory/Defence Item")]
    public class ATDefenceItem : ATInventoryItem
    {
        [SerializeField]
        private AttackType m_attackType;
        [SerializeField]
        private int m_turns;
        [SerializeField]
        private ShieldOrbVFX.Effects m_vfx;
        /// <summary>
        /// Serialized but hidden from the inspector; the public getter exposes it read-only.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private ItemEffectType m_itemEffectType;
        public ItemEffectType itemEffectType
        {
            get
            {
                return m_itemEffectType;
            }
        }
        public override float UseItem(IBattlePawn instigator, List<IBattlePawn> targets)
        {
            // With m_turns of zero or less nothing is applied, yet the base result is still
            // returned.
            if (m_turns > 0)
            {
                for (int i = 0; i < targets.Count; i++)
                {
                    // MegaShield is checked first, so a pawn under it gets no further defence
                    // effect.
                    if (targets[i].info.CheckItemEffect(ItemEffectType.MegaShield))
                    {
                        Singleton<CombatPopUpManager>.Instance.ShowPopUp(targets[i], GenericPopUpType.NoEffect, 0);
                    }
                    else if (targets[i].info.CheckItemEffect(m_itemEffectType))
                    {
                        Singleton<CombatPopUpManager>.Instance.ShowPopUp(targets[i], GenericPopUpType.NoEffect, 0);
                    }
                    else {
                        // Title pop-up, effect and orb visual are added together, only for pawns
                        // that pass both checks.
                        Singleton<CombatPopUpManager>.Instance.ShowTextPopUp(targets[i], title);
                        targets[i].info.ApplyItemEffect(instigator, m_itemEffectType , m_turns, 0, BunkEffectType.All, m_attackType);
                        targets[i].info.shieldOrb.AddEffect(m_vfx);
                    }
                }
            }

            return base.UseItem(instigator, targets);
        }

        public override IBattlePawn SetAITarget(IBattlePawn owner)
        {
            var behaviour = (owner.info as AIPawnInfo).itemsBehaviour.behaviourType;
            if (behaviour == AICombatBehaviourTypes.SelfishBooster)
            {
                return owner.info.CheckItemEffect(m_itemEffectType) ? null : owner;
            }
            else if (behaviour == AICombatBehaviourTypes.BossBooster)
            {
                var boss = SelveNexGame.ATInstance.battleController.boss;
                if (boss != null)
                {
                    return boss.info.CheckItemEffect(m_itemEffectType) ? null : boss;
                }
            }
            else
            {
                // Other behaviours choose at random among enemy team members without the effect;
                // with none, the method returns null.
                var team = SelveNexGame.ATInstance.battleController.enemyTeam;
                var count = team.Count;
                var options = new List<IBattlePawn>(count);
                for (int i = 0; i < count; i++)
                {
                    if(!team[i].info.CheckItemEffect(m_itemEffectType))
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
