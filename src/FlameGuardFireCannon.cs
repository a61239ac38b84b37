/*
 * Cannon attack with two fire paths, chosen by animation event. "Fire1" launches a magic
 * projectile whose direction and speed come from the barrel's own motion. "Fire2" uses the
 * standard ranged fire. The projectile and muzzle flash are chosen once per execution.
 */
using UnityEngine;
using System.Collections;

namespace Sellaren
{
    namespace SelveNex
    {
        public class FlameGuardFireCannon : RangedAttack
        {
            public override void ExecuteAction(EndActionCallBack endAction)
            {
                // This attack never misses.
                m_canMiss = false;

                // The cannon is empowered when the owner's first special ability is unavailable
                // and the owner isn't frozen. Empowered picks the bolt and the magic muzzle flash;
                // otherwise the orb and the direct-contact flash are used.
                bool flameCannonEmpowered = (ability.owner.battleActions.specialAbilities[0].executor.isAvailable == false
                    && m_action.owner.info.CheckBunkEffect(BunkEffectType.Freeze) == false);

                m_poolType = flameCannonEmpowered
                    ? (int)VFXPool.ObjectType.FlameMagicBolt
                    : (int)VFXPool.ObjectType.FlameMagicOrb;

                m_muzzleFlashID = flameCannonEmpowered
                    ? (int)VFXPool.ObjectType.FlameGuardMagicContact
                    : (int)VFXPool.ObjectType.FlameGuardDirectContact;
                
                base.ExecuteAction(endAction);
            }

            private IEnumerator FireMagicProjectile()
            {
                Vector3 startingPos = m_barrel.position;
                // One frame of barrel motion gives both the launch direction and the speed. For
                // example, 0.5 units over a 0.02 s frame is 25 units per second.
                yield return null;

                // Distance divided by frame time gives the barrel's speed; a barrel that does not
                // move gives a zero direction for LookRotation.
                float speed = (m_barrel.position - startingPos).magnitude / UpdateManager.deltaTime;
                // Fire(true) spawns m_projectile through the base class. The magic projectile
                // component then takes over its flight.
                base.Fire(true);

                ATMagicProjectile magicProjectile = m_projectile.GetComponent<ATMagicProjectile>();
                magicProjectile.Fire(m_currentTarget, OnTargetReached, m_targetPosition, Quaternion.LookRotation(m_barrel.position - startingPos), speed, m_poolType);
            }

            public override void HandleAnimationEvent(string key)
            {
                switch (key)
                {
                    case "Fire1":
                        StartCoroutine(FireMagicProjectile());
                        break;
                    case "Fire2":
                        Fire();
                        break;
                    default:
                        base.HandleAnimationEvent(key);
                        break;
                }
            }
        }
    }
}
