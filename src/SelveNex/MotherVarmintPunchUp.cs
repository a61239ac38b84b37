/*
 * Mother varmint punch, offered only while the state machine reports arms and she is not
 * retreated. Its Hurt animation event strikes the first target, and when Hurt returns false it
 * sets the Interrupt trigger on the owner's animator.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class MotherVarmintPunchUp : SpeedyAbility
    {
        private MotherVarmintBattleStateMachine m_motherVarmint;

        public override bool isAvailable { get { return m_motherVarmint.hasArms && !m_motherVarmint.isRetreated; } }

        protected int m_interruptionID = Animator.StringToHash("Interrupt");

        public override void Init(BattleAction action)
        {
            base.Init(action);
            m_motherVarmint = action.owner.bsm as MotherVarmintBattleStateMachine;
        }

        public override void HandleAnimationEvent(string key)
        {
            switch (key)
            {
                case "Hurt":
                    // Only the first target is hit; a false result switches the animation through
                    // the Interrupt trigger.
                    if (!Hurt(currentTargets[0]))
                    {
                        ability.owner.bsm.animator.SetTrigger(m_interruptionID);
                    }
                    break;

                default:
                    base.HandleAnimationEvent(key);
                    break;
            }
        }
    }
}
