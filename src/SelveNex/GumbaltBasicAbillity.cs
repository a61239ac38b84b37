/*
 * Fires the boss's basic ranged shot, picking a projectile pool and a muzzle flash to match the
 * attack type that CalibrateGun last set. It is offered only while summoning is not possible, so a
 * ready summon takes its place.
 */
namespace Sellaren.SelveNex
{
    public class GumbaltBasicAbillity : RangedAttack
    {
        GumbaltPawnInfo m_info;

        public override bool isAvailable
        {
            get
            {
                return !m_info.canSummon;
            }
        }

        public override void Init(BattleAction action)
        {
            base.Init(action);
            m_info = action.owner.info as GumbaltPawnInfo;
        }

        protected override void Fire(bool overrideBehavioiur = false)
        {
            // Aims at the first current target only, so currentTargets must hold at least one
            // entry.
            m_currentTarget = currentTargets[0];

            // Attack types not listed here keep whatever pool and flash IDs were set before, from
            // an earlier shot or from setup.
            switch (ability.type)
            {
                case (AttackType.Electro):
                    m_poolType = 29;
                    m_muzzleFlashID = 75;
                    break;
                case (AttackType.Ice):
                    m_poolType = 27;
                    m_muzzleFlashID = 73;
                    break;
                case (AttackType.Flames):
                    m_poolType = 28;
                    m_muzzleFlashID = 74;
                    break;
                case (AttackType.Speedy):
                    m_poolType = 30;
                    m_muzzleFlashID = 76;
                    break;
                case (AttackType.Righteousness):
                    m_poolType = 31;
                    m_muzzleFlashID = 77;
                    break;
                case (AttackType.Jinx):
                    m_poolType = 32;
                    m_muzzleFlashID = 78;
                    break;
            }

            base.Fire(overrideBehavioiur);
        }
    }
}
