/*
 * Mother varmint's regen turn while retreated: either regrows a missing arm or heals the body and
 * its living arms. Execute decides with random rolls, sets the regrow trigger and m_blocked when
 * regrowing, and after base.Execute resumes either re-shows the regrown arm's mesh or sets
 * m_healAmmount by how many arms remain. The RegenLeftArm, RegenRightArm and Heal animation events
 * apply the actual heals and play the pooled VFX.
 */
using System.Collections;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class MotherVarmintHealthRegen : AbilityExecutor
    {
        [SerializeField]
        private int m_twoArmsHealAmount = 10;
        [SerializeField]
        private int m_oneArmHealAmount = 15;
        [SerializeField]
        private int m_noArmsHealAmount = 20;

        private MotherVarmintBattleStateMachine m_motherVarmint;
        private MotherVarmintPawnInfo m_info;

        /// <summary>
        /// Heal per target for the Heal event; set after base.Execute resumes, and only when no arm
        /// is regrown.
        /// </summary>
        private int m_healAmmount;
        private bool m_regenArm;

        private int m_regenLeftArmID = Animator.StringToHash("RegenLeftArm");
        private int m_regenRightArmID = Animator.StringToHash("RegenRightArm");

        /// <summary>
        /// Offered while retreated and before the ultimate unlocks; with the defaults that covers
        /// action counts 0 to 2 of the retreat.
        /// </summary>
        public override bool isAvailable { get { return (m_motherVarmint.isRetreated && !m_motherVarmint.canUltimate); } }

        public override bool PreSelectAction()
        {
            return isAvailable;
        }

        public override void Init(BattleAction action)
        {
            base.Init(action);
            m_motherVarmint = action.owner.bsm as MotherVarmintBattleStateMachine;
            m_info = action.owner.info as MotherVarmintPawnInfo;
        }

        protected override IEnumerator Execute()
        {
            m_regenArm = false;
            m_healAmmount = 0;
            bool regenLeftArm = false;

            // One roll is used for both branches when no arm is alive, so the regrow chance and
            // which arm is regrown are linked.
            float rnd = SelveNexGame.ATInstance.random.value;

            if (m_motherVarmint.hasArms)
            {
                // With one arm missing, a separate roll gives a 25% chance to regrow, and the
                // missing arm is the one regrown.
                if (!m_info.leftArm.isAlive || !m_info.rightArm.isAlive)
                {
                    m_regenArm = SelveNexGame.ATInstance.random.value < 0.25f;
                    regenLeftArm = !m_info.leftArm.isAlive;
                }
            }
            else
            {
                // With no arms: at 90% health or more, an arm is always regrown, left if rnd <
                // 0.25, else right. Below 90%: rnd 0.1 regrows the left arm, 0.4 the right, and
                // 0.7 regrows nothing and heals instead.
                m_regenArm = true;

                if (m_info.currentHealthPrcnt < 0.9f)
                {
                    m_regenArm = (rnd < 0.5f);
                }

                regenLeftArm = rnd < 0.25f;
            }

            if (m_regenArm)
            {
                if(regenLeftArm)
                {
                    m_motherVarmint.animator.SetTrigger(m_regenLeftArmID);
                }
                else
                {
                    m_motherVarmint.animator.SetTrigger(m_regenRightArmID);
                }

                // Only a regrow sets m_blocked; a heal-only turn leaves it as it was.
                m_blocked = true;
            }

            yield return base.Execute();

            // The regrown arm's mesh is shown again once the yield on base.Execute returns.
            if (m_regenArm)
            {
                if (regenLeftArm)
                {
                    m_info.leftArm.EnableMesh(true);
                }
                else
                {
                    m_info.rightArm.EnableMesh(true);
                }
            }
            else
            {
                // Example with the defaults: both arms alive heals 10, one arm alive heals 15,
                // none heals 20.
                if (m_motherVarmint.hasArms)
                {
                    if (!m_info.leftArm.isAlive || !m_info.rightArm.isAlive)
                    {
                        m_healAmmount = m_oneArmHealAmount;
                    }
                    else
                    {
                        m_healAmmount = m_twoArmsHealAmount;
                    }
                }
                else
                {
                    m_healAmmount = m_noArmsHealAmount;
                }
            }
        }

        public override void HandleAnimationEvent(string key)
        {
            switch (key)
            {
                case "RegenLeftArm":
                    // Each regrow event plays the VFX at the owner and heals the arm by 100 with
                    // both flags true, which brings a dead arm back.
                    ATVFXObject vfx = Singleton<VFXPool>.Instance.GetFromPool(m_vfxID, m_action.owner.pos, false) as ATVFXObject;
                    vfx.PlayVFX(m_vfxID);
                    m_info.leftArm.info.TryHeal(m_action.owner, 100, true, true);
                    break;

                case "RegenRightArm":
                    ATVFXObject vfxRight = Singleton<VFXPool>.Instance.GetFromPool(m_vfxID, m_action.owner.pos, false) as ATVFXObject;
                    vfxRight.PlayVFX(m_vfxID);
                    m_info.rightArm.info.TryHeal(m_action.owner, 100, true, true);
                    break;

                case "Heal":
                    // Heals only targets below full health, and only living arms; the VFX plays
                    // even when nothing is healed.
                    if(m_healAmmount > 0)
                    {
                        if (m_info.currentHealthPrcnt < 1.0f)
                        {
                            m_info.TryHeal(m_action.owner, m_healAmmount, false, true);
                        }
                        if (m_info.leftArm.isAlive && m_info.leftArm.info.currentHealthPrcnt < 1.0f) 
                        {
                            m_info.leftArm.info.TryHeal(m_action.owner, m_healAmmount, false, true);
                        }
                        if (m_info.rightArm.isAlive && m_info.rightArm.info.currentHealthPrcnt < 1.0f)
                        {
                            m_info.rightArm.info.TryHeal(m_action.owner, m_healAmmount, false, true);
                        }
                    }
                    ATVFXObject vfx1 = Singleton<VFXPool>.Instance.GetFromPool(m_vfxID, m_action.owner.pos, false) as ATVFXObject;
                    vfx1.PlayVFX(m_vfxID);
                    break;

                default:
                    base.HandleAnimationEvent(key);
                    break;
            }
        }
    }
}
