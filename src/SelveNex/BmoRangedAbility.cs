/*
 * A ranged attack whose weapon appears on the MaterializeWeapon animation event, grows, stays for
 * a set time and then shrinks away. The shot uses either a serialized bullet object parked on the
 * weapon or, when none is set, pool type 1.
 */
using UnityEngine;
using System.Collections;

namespace Sellaren.SelveNex {
    public class BmoRangedAbility : RangedAttack {
        [SerializeField] private GameObject m_weapon;
        [SerializeField] private VFXPool.ObjectType m_muzzleFlash;
        [SerializeField] ATProjectile m_bulet;
        [SerializeField] float m_weaponExistanceDuration = 5f;

        public override void Init(BattleAction action) {
            base.Init(action);
            m_muzzleFlashID = (int)m_muzzleFlash;
            // A serialized bullet becomes the projectile; without one, the base class's pool type
            // is set to 1.
            if (m_bulet != null)
                m_projectile = m_bulet;
            else
                m_poolType = 1;
        }

        protected override void Fire(bool overrideBehavioiur = false) {
            // The bullet hangs under the weapon, so it is detached and moved to the barrel before
            // the base fire logic runs; MaterializeWeapon attaches it again when the weapon hides.
            if (m_bulet) {
                m_projectile.transform.SetParent(null);
                m_projectile.transform.position = m_barrel.position;
                m_projectile.gameObject.SetActive(true);
            }
            base.Fire(overrideBehavioiur);
        }

        IEnumerator MaterializeWeapon() {
            m_weapon.SetActive(true);
            m_weapon.transform.localScale = Vector3.zero;
            // Waits one frame after activation before growing starts.
            yield return null;
            float timer = 0f;
            while (timer < 0.1f) {
                timer += UpdateManager.deltaTime;
                timer = Mathf.Min(timer, 0.1f);
                float scale = timer * 10f;
                m_weapon.transform.localScale = new Vector3(scale, scale, scale);
                yield return null;
            }
            // timer ends the grow loop at exactly 0.1, so the shrink loop takes the same 0.1
            // seconds from scale 1 to 0.
            yield return new WaitForSeconds(m_weaponExistanceDuration);

            while (timer > 0f) {
                timer -= UpdateManager.deltaTime;
                timer = Mathf.Max(timer, 0f);
                float scale = timer * 10f;
                m_weapon.transform.localScale = new Vector3(scale, scale, scale);
                yield return null;
            }
            // The bullet goes back under the weapon before the weapon is deactivated, ready for
            // the next Fire.
            if (m_bulet)
                m_projectile.transform.SetParent(m_weapon.transform);
            m_weapon.SetActive(false);
        }

        public override void HandleAnimationEvent(string key) {
            switch (key) {
                case "MaterializeWeapon":
                    StartCoroutine(MaterializeWeapon());
                    break;
                default: base.HandleAnimationEvent(key); break;
            }
        }
    }
}
