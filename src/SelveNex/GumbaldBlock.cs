/*
 * Offers the block action only on the boss's even-numbered turns, read through canDefence on its
 * GumbaltPawnInfo.
 */
namespace Sellaren.SelveNex
{
    public class GumbaldBlock : ActionExecutor
    {
        GumbaltPawnInfo m_info;

        public override bool isAvailable
        {
            get
            {
                return m_info.canDefence;
            }
        }

        public override void Init(BattleAction action)
        {
            base.Init(action);
            m_info = action.owner.info as GumbaltPawnInfo;
        }
    }
}
