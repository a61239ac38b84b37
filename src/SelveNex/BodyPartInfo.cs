/*
 * Gives a body part its own PawnInfo while tying it to the boss it belongs to. StartBattle caches
 * the boss's info, freeze effects go to that boss instead of the part, and the part never dodges.
 */
namespace Sellaren.SelveNex
{
    public class BodyPartInfo : PawnInfo
    {
        PawnInfo m_ownerPawnInfo;

        public override bool isBodyPart
        {
            get
            {
                return true;
            }
        }

        public override void StartBattle()
        {
            base.StartBattle();

            m_ownerPawnInfo = SelveNexGame.ATInstance.battleController.boss.info;
        }        

        public override void Initialize(IBattlePawn owner)
        {
            m_isHero = false;
            base.Initialize(owner);

            SetLevel(m_level);
        }

        public override bool TryDodge(AbilityAction ability)
        {
            // Clears any pending dodge and returns false every time, so attacks on a part are
            // never evaded.
            m_dodgeNextAttack = false;
            return m_dodgeNextAttack;
        }

        public override void TryApplyBunkEffect(AbilityAction ability)
        {
            if (ability.bunkEffect == BunkEffectType.Freeze)
            {
                // Needs StartBattle to have run first, since that is the only place
                // m_ownerPawnInfo is set.
                m_ownerPawnInfo.TryApplyBunkEffect(ability);
            }
            else
            {
                base.TryApplyBunkEffect(ability);
            }
        }
    }
}
