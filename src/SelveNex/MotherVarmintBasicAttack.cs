/*
 * Offers Mother Varmint's basic attack only once her arms are gone and she has not retreated; both
 * are read from her battle state machine.
 */
namespace Sellaren.SelveNex
{
    public class MotherVarmintBasicAttack : BasicAbility
    {
        MotherVarmintBattleStateMachine m_motherVarmint;

        public override bool isAvailable
        {
            get
            {
                return !m_motherVarmint.hasArms && !m_motherVarmint.isRetreated;
            }
        }

        public override void Init(BattleAction action)
        {
            base.Init(action);
            m_motherVarmint = action.owner.bsm as MotherVarmintBattleStateMachine;
        }
    }
}
