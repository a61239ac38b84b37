/*
 * Jinx shot variant that rolls a random element on each execution, then fires one bolt per player
 * battle position in order, skipping empty or dead positions. ExecuteAction uses the roll to set
 * the projectile pool type, attack type, bunk effect and hit splash together. It then resets the
 * bolt counter and caches the arena's player positions. FireBolt walks through those positions and
 * keeps m_blocked raised until the last one has been handled.
 */
using UnityEngine;

namespace Sellaren
{
    namespace SelveNex
    {
        public class BattleCubeColorburstSpinshot : BattleCubeJinxShot
        {
            private BattlePositionInfo[] m_playerPositions;

            public override void ExecuteAction(EndActionCallBack endAction)
            {
                base.ExecuteAction(endAction);

                // Each roll from 0 to 6 picks one case. For example, 4 gives JinxZap projectiles,
                // a Speedy attack carrying only the Flumped effect, and the Speedy hit splash.
                int rand = SelveNexGame.ATInstance.random.Range(0,7);

                switch(rand)
                {
                    case 0: // Flames
                        m_poolType = (int)VFXPool.ObjectType.JinxBlee;
                        ability.ChangeAttackTtype(AttackType.Flames, BunkEffectType.All);
                        SwitchVFX(AttackType.Flames);
                        break;
                    case 1: // Electro
                        m_poolType = (int)VFXPool.ObjectType.JinxDerp;
                        ability.ChangeAttackTtype(AttackType.Electro, BunkEffectType.All);
                        SwitchVFX(AttackType.Electro);
                        break;
                    case 2: // Ice
                        m_poolType = (int)VFXPool.ObjectType.JinxArf;
                        ability.ChangeAttackTtype(AttackType.Ice, BunkEffectType.All);
                        SwitchVFX(AttackType.Ice);
                        break;
                    case 3: // Righteouness
                        m_poolType = (int)VFXPool.ObjectType.JinxCancel;
                        ability.ChangeAttackTtype(AttackType.Righteousness, BunkEffectType.All);
                        SwitchVFX(AttackType.Righteousness);
                        break;
                    case 4: // Flumped
                        m_poolType = (int)VFXPool.ObjectType.JinxZap;
                        ability.ChangeAttackTtype(AttackType.Speedy, BunkEffectType.Flumped);
                        SwitchVFX(AttackType.Speedy);
                        break;
                    case 5: // Poo Brain
                        m_poolType = (int)VFXPool.ObjectType.JinxSparkle;
                        ability.ChangeAttackTtype(AttackType.Jinx, BunkEffectType.PooBrain);
                        SwitchVFX(AttackType.Jinx);
                        break;
                    case 6: // All bunkeffects
                        m_poolType = (int)VFXPool.ObjectType.JinxDerp;
                        ability.ChangeAttackTtype(AttackType.Jinx, BunkEffectType.All);
                        SwitchVFX(AttackType.Jinx);
                        break;
                }


                // The counter also serves as the mesh side index that the "Fire" event lights up.
                m_boltCounter = 0;

                m_playerPositions = SelveNexGame.ATInstance.battleController.currentArena.playerPositions;
            }

            protected override void FireBolt()
            {
                // The counter advances even when the position is skipped, so each position uses up
                // one "Fire" event.
                IBattlePawn target = m_playerPositions[m_boltCounter++].associatedPawn;

                if (target != null && target.isAlive == true)
                {
                    SetTarget(target);

                    base.FireBolt();
                }

                // Replaces the false set by the base FireBolt. The shot stays blocked until the
                // counter reaches the number of positions; with 3 positions, it is still blocked
                // after bolts 1 and 2.
                m_blocked = (m_boltCounter < m_playerPositions.Length);
            }
        }
    }
}
