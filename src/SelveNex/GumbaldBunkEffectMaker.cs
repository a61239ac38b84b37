/*
 * Casts a random debuff. Execute picks one of three status effects before the base sequence runs,
 * PlayVFX shows the effect, and UseItem tries to apply it to each current target.
 */
using UnityEngine;
using System.Collections;

namespace Sellaren.SelveNex
{
    public class GumbaldBunkEffectMaker : AbilityExecutor
    {
        [SerializeField]
        private GameObject m_debufVFX;

        /// <summary>
        /// This body contains no yield, so it runs immediately when Execute is called, and the base
        /// coroutine it returns runs afterwards.
        /// </summary>
        protected override IEnumerator Execute()
        {
            m_debufVFX.SetActive(false);

            // The values 0, 1 and 2 each pick one effect, all as physical attacks; any other value
            // leaves the ability's previous effect in place.
            switch (Game.Instance.random.Range(0, 3))
            {
                case 0:
                    ability.ChangeAttackTtype(AttackType.Physical, BunkEffectType.Sleepy);
                    break;
                case 1:
                    ability.ChangeAttackTtype(AttackType.Physical, BunkEffectType.PooBrain);
                    break;
                case 2:
                    ability.ChangeAttackTtype(AttackType.Physical, BunkEffectType.Flumped);
                    break;
            }

            return base.Execute();
        }

        public override void HandleAnimationEvent(string key)
        {
            switch (key)
            {
                case "PlayVFX":
                    m_debufVFX.SetActive(true);
                    break;
                case "UseItem":
                    for (int index = 0; index < currentTargets.Count; index++)
                    {
                        currentTargets[index].info.TryApplyBunkEffect(ability);
                    }
                    break;
                default:
                    base.HandleAnimationEvent(key);
                    break;
            }
        }
    }
}
