/*
 * Ranged attack whose projectile and hit splash follow the owner's elemental attack type. The type
 * is read once in Init and applied on every Fire.
 */
using UnityEngine;

namespace Sellaren
{
    namespace SelveNex
    {
        public class ElementalGlob : RangedAttack
        {
            private AttackType m_attackType;

            public override void Init(BattleAction action)
            {
                base.Init(action);

                if (transform != null && transform.parent != null)
                {
                    PawnInfo info = action.owner.info;

                    // An unconfigured type logs an error and falls back to a type derived from the
                    // pawn's ID. The result is written back onto the info, so later Inits skip the
                    // error.
                    if (info && info.elementalAttackType == AttackType.None)
                    {
                        Debug.LogError("Attack Type has not been configured for " + transform.parent.name);
                        info.elementalAttackType = AbilityAction.GetElementalAttackTypeFromID(info.ID);
                    }

                    // info is tested through its bool conversion, so a missing info leaves
                    // m_attackType at its default.
                    if (info)
                    {
                        m_attackType = info.elementalAttackType;
                    }
                }
            }

            protected override void Fire(bool overrideBehavioiur = false)
            {
                // The hit splash and projectile are set just before the base fire, so both match
                // the cached type.
                SwitchVFX(m_attackType);

                // A type with no case, such as None, keeps the current m_poolType.
                switch (m_attackType)
                {
                    case AttackType.Electro:
                        m_poolType = (int)VFXPool.ObjectType.MagicRifleElectroProj;
                        break;
                    case AttackType.Ice:
                        m_poolType = (int)VFXPool.ObjectType.MagicRifleIceProj;
                        break;
                    case AttackType.Flames:
                        m_poolType = (int)VFXPool.ObjectType.MagicRifleFireProj;
                        break;
                    case AttackType.Speedy:
                        m_poolType = (int)VFXPool.ObjectType.MagicRifleSpeedyProj;
                        break;
                    case AttackType.Righteousness:
                        m_poolType = (int)VFXPool.ObjectType.MagicRifleRighteousProj;
                        break;
                    case AttackType.Jinx:
                        m_poolType = (int)VFXPool.ObjectType.MagicRifleJinxProj;
                        break;
                }

                base.Fire(overrideBehavioiur);
            }
        }
    }
}
