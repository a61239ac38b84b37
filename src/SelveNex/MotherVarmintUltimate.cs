/*
 * Mother varmint ultimate, offered once canUltimate holds, that is, after enough actions spent
 * retreated. Its KillVarmints animation event kills every tracked varmint, which also brings her
 * out of retreat, and its Hurt event strikes every current target.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class MotherVarmintUltimate : AbilityExecutor
    {
        private MotherVarmintBattleStateMachine m_motherVarmint;

        public override bool isAvailable { get { return (m_motherVarmint.canUltimate); } }

        public override void Init(BattleAction action)
        {
            base.Init(action);
            m_motherVarmint = action.owner.bsm as MotherVarmintBattleStateMachine;
        }

        public override bool PreSelectAction()
        {
            return isAvailable;
        }

        public override void HandleAnimationEvent(string key)
        {
            switch (key)
            {
                case "KillVarmints":
                    // KillVarmints calls Retreat(false), which resets the action counter and
                    // returns the boss to standing or downed.
                    m_motherVarmint.KillVarmints();
                    break;

                case "Hurt":
                    // Unlike the punch, every target is hit and the results of Hurt are not
                    // checked.
                    for (int i = 0; i < currentTargets.Count; ++i)
                    {
                        Hurt(currentTargets[i]);
                    }
                    break;

                default:
                    base.HandleAnimationEvent(key);
                    break;
            }
        }
    }
}
