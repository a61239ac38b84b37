/*
 * On the Hurt event, plays a pooled VFX at the target position, waits the explosion delay, then
 * hurts every current target.
 */
using System.Collections;
using UnityEngine;

namespace Sellaren.SelveNex {
    public class GnomeMagicImplosion : AbilityExecutor {
        [SerializeField] private float m_explosionDelay = 2f;

        public override void HandleAnimationEvent(string key) {
            switch (key) {
                case "Hurt": {
                    StartCoroutine(Explode()); break;
                }
                default: { base.HandleAnimationEvent(key); break; }
            }
        }

        IEnumerator Explode() {
            int vfx = 38;
            var hitVFX = (ATVFXObject)Singleton<VFXPool>.Instance.GetFromPool(vfx, ability.targetPosition, false);
            hitVFX.PlayVFX(vfx);

            yield return new WaitForSeconds(m_explosionDelay);

            // The target list is read after the delay, so whatever targets are current then are
            // the ones hurt.
            int targetCount = currentTargets.Count;
            for (int i = 0; i < targetCount; i++) {
                Hurt(currentTargets[i]);
            }
        }
    }
}
