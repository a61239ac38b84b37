/*
 * FireGiantAbility is a ranged attack using projectile pool type 2 and muzzle-flash id 24. It ends
 * the action only after the projectile has been fired and has gone inactive.
 */
using System.Collections;
using UnityEngine;

namespace Sellaren.SelveNex {
    public class FireGiantAbility : RangedAttack
    {
        public override void Init(BattleAction action)
        {
            base.Init(action);
            m_poolType = 2;
            m_muzzleFlashID = 24;
        }

        protected override IEnumerator Execute()
        {
            yield return base.Execute();
            // Fire clears m_blocked, so this waits for the shot, then waits for the projectile to
            // deactivate before EndAction runs.
            m_blocked = true;
            while(m_blocked)
            {
                yield return null;
            }
            while (m_projectile != null && m_projectile.gameObject.activeSelf)
            {
                yield return null;
            }
            if (ActionCallback != null)
                StartCoroutine(EndAction());
        }

        protected override void Fire(bool overrideBehavioiur=false)
        {
            base.Fire(overrideBehavioiur);
            m_blocked = false;
        }
    }
}
