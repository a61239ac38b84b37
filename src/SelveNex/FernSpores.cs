/*
 * FernSpores is a spore ability that picks one of three effect presets at random on each use and
 * switches the ability's attack type to match before running the shared routine. The PlayFVX
 * animation event places the chosen hit effect at the target position. The Hurt event tries to
 * apply the ability's bunk effect to each current target. Upgrade grows the ability's size by one,
 * up to 4.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class FernSpores : AbilityExecutor
    {
        [SerializeField] private EffectSettings m_moonSpore;
        [SerializeField] private EffectSettings m_bloomDust;
        [SerializeField] private EffectSettings m_mouldySprinkle;

        public override void Init(BattleAction action)
        {
            base.Init(action);
            // All three presets are initialised here, so any of them can be picked later.
            m_moonSpore.Initialize();
            m_mouldySprinkle.Initialize();
            m_bloomDust.Initialize();
        }

        public void Upgrade()
        {
            // Capped at 4: a size of 3 becomes 4, and 4 stays 4.
            ability.size = Mathf.Min(ability.size + 1, 4);
        }

        protected override IEnumerator Execute()
        {
            // Each case pairs a preset with an attack type; the default case leaves the previous
            // preset in place.
            switch (Singleton<Game>.Instance.random.Range(0, 3))
            {
                case 0:
                    m_currentEffectSettings = m_moonSpore;
                    ability.ChangeAttackTtype(AttackType.Jinx, BunkEffectType.All);
                    break;
                case 1:
                    m_currentEffectSettings = m_mouldySprinkle;
                    ability.ChangeAttackTtype(AttackType.Speedy, BunkEffectType.All);
                    break;
                case 2:
                    m_currentEffectSettings = m_bloomDust;
                    ability.ChangeAttackTtype(AttackType.Righteousness, BunkEffectType.All);
                    break;
                default:
                    break;
            }
            // The damage effect id is read from the chosen preset before the shared routine is
            // started.
            m_vfxID = (int)m_currentEffectSettings.damageVfx;
            // This method has no yield, so the random pick runs as soon as Execute is called
            // rather than when enumeration begins.
            return base.Execute();
        }

        public override void HandleAnimationEvent(string key)
        {
            switch (key)
            {
                case "PlayFVX":
                    if (m_currentEffectSettings.hitVfx != null)
                    {
                        m_currentEffectSettings.hitVfx.transform.position = ability.targetPosition;
                        m_currentEffectSettings.hitVfx.PlayVFX(-1);
                    }
                    break;
                case "Hurt":
                    // The target count is read once before the loop starts.
                    for (int i = currentTargets.Count, j = 0; j < i; j++)
                    {
                        currentTargets[j].info.TryApplyBunkEffect(ability);
                    }
                    break;
                default:
                    base.HandleAnimationEvent(key);
                    break;
            }
        }
    }
}
