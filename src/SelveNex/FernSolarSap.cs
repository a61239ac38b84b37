/*
 * FernSolarSap is a healing ability that converts the heroes' action points into health for the
 * ability's owner. PreSelectAction decides whether to use it and stores its strength as the
 * fraction of action points currently held. Execute then drains one point per step, heals a fixed
 * percentage each time and stops early once health is full; the StartDrain animation event clears
 * m_blocked. isAvailable is always false.
 */
using System.Collections;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class FernSolarSap : AbilityExecutor
    {
        [SerializeField] private GameObject m_solarSapVFXLoop;
        [SerializeField] private GameObject m_solarSapVFX;
        [SerializeField] private float m_drainDuration = 0.33f;
        [SerializeField] private float m_healPower = 0.5f;
        private float m_currentAbilityStrength;

        private int m_animDrainID = Animator.StringToHash("DrainEnergy");

        public override bool isAvailable => false;

        public override bool PreSelectAction()
        {
            // Never chosen while health is above 90%.
            if(ability.owner.info.currentHealthPrcnt > 0.9f)
            {
                return false;
            }
            // Needs more than 4 action points and is then chosen with probability points/max, e.g.
            // 6 of 10 gives 60%.
            if (m_battle.actionPoints > 4)
            {
                m_currentAbilityStrength = (float)m_battle.actionPoints / m_battle.maxActionPoints;
                if (m_currentAbilityStrength > 0f)
                {
                    float r = SelveNexGame.ATInstance.random.value;
                    if (r < m_currentAbilityStrength)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override void ExecuteAction(EndActionCallBack endAction)
        {
            base.ExecuteAction(endAction);
            ability.owner.bsm.animator.SetBool(m_animDrainID, true);
        }

        protected override IEnumerator Execute()
        {
            // Set before the shared routine runs; the StartDrain animation event clears it.
            m_blocked = true;
            yield return base.Execute();

            // The stored strength sets the number of steps: 0.6 gives 6 drains.
            int iterations = Mathf.RoundToInt(m_currentAbilityStrength / 0.1f);
            ActionPoints ui = Singleton<InGameUI>.Instance.BattleHUD.actionPoints;
            ui.DrainAP(true);
            m_solarSapVFXLoop.SetActive(true);
            for (int i = 0; i < iterations; i++)
            {
                m_battle.ChangeHeroesPoints(-1);
                // With 10 max points and a heal power of 0.5, each step heals (int)(0.1 * 0.5 *
                // 100) = 5 percent; the cast truncates any fraction.
                int healPercentage = (int)(1f / m_battle.maxActionPoints * m_healPower * 100f);
                ability.owner.info.TryHeal(ability.owner, healPercentage, false);
                yield return new WaitForSeconds(m_drainDuration);
                // Checked after the wait, so the step that fills health still takes its full
                // duration.
                if(ability.owner.info.currentHealthPrcnt >= 1f)
                {
                    break;
                }
            }
            ability.owner.bsm.animator.SetBool(m_animDrainID, false);
            m_solarSapVFXLoop.SetActive(false);
            m_solarSapVFX.SetActive(true);
            yield return null;
            ui.DrainAP(false);
            // The final burst effect stays visible for one second before it is hidden.
            yield return new WaitForSeconds(1f);
            m_solarSapVFX.SetActive(false);
        }

        public override void HandleAnimationEvent(string key)
        {
            switch (key)
            {
                case "StartDrain":
                    m_blocked = false;
                    break;
                default:
                    base.HandleAnimationEvent(key);
                    break;
            }
        }
    }
}
