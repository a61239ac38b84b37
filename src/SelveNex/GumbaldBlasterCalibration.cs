/*
 * Lets the boss recalibrate its gun. The action is offered and preselected whenever its
 * GumbaltPawnInfo allows calibration, and the UseItem animation event performs the calibration.
 */
namespace Sellaren.SelveNex
{
    public class GumbaldBlasterCalibration : AbilityExecutor
    {
        GumbaltPawnInfo m_info;

        public override bool isAvailable
        {
            get
            {
                return m_info.canCalibrate;
            }
        }

        public override bool PreSelectAction()
        {
            return isAvailable;
        }

        public override void Init(BattleAction action)
        {
            base.Init(action);
            m_info = action.owner.info as GumbaltPawnInfo;
        }

        public override void HandleAnimationEvent(string key)
        {
            switch (key)
            {
                // The attack type changes at the animation's UseItem moment, and that call also
                // resets the calibration cooldown.
                case "UseItem":
                    m_info.CalibrateGun();
                    break;
                default:
                    base.HandleAnimationEvent(key);
                    break;
            }
        }
    }
}
