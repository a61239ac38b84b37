/*
 * A shock ability driven by animation events. ExecuteAction records the owner's transform, which
 * the Start event uses to place a cast VFX facing away from the owner's right side. The Hurt event
 * damages the current targets one by one with a delay between hits, then may put the owner to
 * sleep.
 */
using System.Collections;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class BmoShock : AbilityExecutor {
        /// <summary>
        /// Compared with a random value; at 0.25 the owner falls asleep when the roll is below 0.25
        /// and at least one enemy remains.
        /// </summary>
        [Range(0f, 1f), SerializeField] private float m_detrimentalEffectChance;
        [SerializeField] private float m_staggerDelay;
        [SerializeField] private VFXPool.ObjectType m_castVFX;

        private Transform m_parent;

        public override void ExecuteAction(EndActionCallBack endAction) {
            base.ExecuteAction(endAction);
            m_parent = ability.owner.go.transform;
        }

        public override void HandleAnimationEvent(string key) {
            switch (key) {
                case "Start": {
                    var vfx = (ATVFXObject)Singleton<VFXPool>.Instance.GetFromPool((int)m_castVFX, m_parent.position, true);
                    // Points the effect along the owner's negative right axis.
                    vfx.transform.forward = ability.owner.go.transform.right * -1f;
                    vfx.PlayVFX((int)m_castVFX);
                    break;
                }
                case "Hurt": {
                    StartCoroutine(ExecuteHurtSequence());
                    break;
                }
                default: { base.HandleAnimationEvent(key); break; }
            }
        }

        IEnumerator ExecuteHurtSequence() {
            for (int i = 0; i < currentTargets.Count; i++) {
                Hurt(currentTargets[i]);
                yield return new WaitForSeconds(m_staggerDelay);
            }
            var chance = SelveNexGame.ATInstance.random.value;
            if(m_detrimentalEffectChance > chance && m_battle.enemyTeam.Count > 0)
                ability.owner.info.ApplyBunkEffect(ability.owner, BunkEffectType.Sleepy);
        }
    }
}
