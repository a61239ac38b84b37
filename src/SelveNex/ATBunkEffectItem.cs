/*
 * Handles items tied to a bunk effect type: curses, timed resistance, or curing an effect a pawn
 * already has. UseItem picks its branch from m_curse and then m_turns, and returns the base result
 * afterwards. SetAITarget only returns a pawn that already carries the effect, so the AI uses
 * these items only when such a pawn exists. Cure items rank above resistance items in priority.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    [CreateAssetMenu(menuName = "SelveNex/Inventory/Bunk Effect Item")]
    public class ATBunkEffectItem : ATInventoryItem
    {
        [SerializeField]
        private BunkEffectType m_bunkEffectType;
        [SerializeField]
        private int m_turns;
        [SerializeField]
        private bool m_curse;
        [SerializeField]
        private bool m_affectAll;

        public override int priority
        {
            get
            {
                // A cure (m_turns of zero or less) gets 3 and a resistance gets 1, so in
                // TryChooseItem's priority filter a cure found after a resistance is still tried.
                return m_turns > 0 ? 1 : 3;
            }
        }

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
            m_targetType = m_curse ? Sellaren.SelveNex.TargetType.Hostile : Sellaren.SelveNex.TargetType.Friendly;
            // The testBunkEffects flag widens targeting to Mixed, matching the test branch in
            // UseItem that applies the effect instead of curing it.
            if (Singleton<ATItemsManager>.Instance.testBunkEffects)
            {
                m_targetType = Sellaren.SelveNex.TargetType.Mixed;
            }
        }
        public override float UseItem(IBattlePawn instigator, List<IBattlePawn> targets)
        {
            // Curses apply LuckDebuff at strength 0 whatever m_bunkEffectType is, and skip the
            // resistance and cure branches.
            if (m_curse)
            {
                for (int i = 0; i < targets.Count; i++)
                {
                    targets[i].info.ApplyItemEffect(instigator, ItemEffectType.LuckDebuff, m_turns, 0, BunkEffectType.All, AttackType.None);
                }
            }
            else if (m_turns > 0)
            {
                // m_turns above zero grants resistance to m_bunkEffectType for that many turns,
                // with a resist pop-up on each target.
                for (int i = 0; i < targets.Count; i++)
                {
                    targets[i].info.ApplyResistance(instigator, m_bunkEffectType, m_turns);
                    Singleton<CombatPopUpManager>.Instance.ShowBunkEffectPopUp(targets[i], m_bunkEffectType, CombatPopUpManager.BunkEffectPopUpType.Resist);
                }
            }
            else
            {
                for (int i = 0; i < targets.Count; i++)
                {
                    // With testBunkEffects set, the effect itself is applied to every target.
                    if (Singleton<ATItemsManager>.Instance.testBunkEffects)
                    {
                        targets[i].info.ApplyBunkEffect(instigator, m_bunkEffectType);
                    }
                    else if (targets[i].info.CheckBunkEffect(m_bunkEffectType))
                    {
                        // Otherwise only targets that carry the effect are cured; the rest get a
                        // no-effect pop-up.
                        targets[i].info.RemoveBunkEffects(m_bunkEffectType);
                        Singleton<CombatPopUpManager>.Instance.ShowBunkEffectPopUp(targets[i], m_bunkEffectType, CombatPopUpManager.BunkEffectPopUpType.Cure);
                    } else {
                        Singleton<CombatPopUpManager>.Instance.ShowPopUp(targets[i], GenericPopUpType.NoEffect, 0);
                    }
                }
            }

            return base.UseItem(instigator, targets);
        }
        /// <summary>
        /// The selfish and boss branches return a pawn that has the effect. The team branch returns
        /// the first member with it, in list order, not at random.
        /// </summary>
        public override IBattlePawn SetAITarget(IBattlePawn owner)
        {
            var behaviour = (owner.info as AIPawnInfo).itemsBehaviour.behaviourType;
            if (behaviour == AICombatBehaviourTypes.SelfishBooster)
            {
                return owner.info.CheckBunkEffect(m_bunkEffectType) ? owner : null;
            }
            else if (behaviour == AICombatBehaviourTypes.BossBooster)
            {
                var boss = SelveNexGame.ATInstance.battleController.boss;
                if (boss != null)
                {
                    return boss.info.CheckBunkEffect(m_bunkEffectType) ? boss : null;
                }
            }
            else
            {
                var team = SelveNexGame.ATInstance.battleController.enemyTeam;
                for (int i = 0; i < team.Count; i++)
                {
                    if (team[i].info.CheckBunkEffect(m_bunkEffectType))
                    {
                        return team[i];
                    }
                }
            }
            return null;
        }
    }
}
