/*
 * Registers the base transition callbacks, then starts a transition whose type is m_combatType
 * cast to TransitionType, with the squad's battle scene as the scene argument.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class StartBattleTransitionEvent : StartTransitionEvent
    {
        [SerializeField]
        StartBattleTransitionEvent.CombatType m_combatType;

        [SerializeField]
        CombatSquad m_squad = null;

        public override void Trigger(Collider collider, GameObject sender)
        {
            base.Trigger(collider, sender);

            Singleton<TransitionController>.Instance.StartTransition((TransitionController.TransitionType)m_combatType, m_squad.battleScene);

        }

        /// <summary>
        /// Cast by underlying value: Standard is 0, Ambush 1 and Sneak 2, so TransitionType must
        /// hold the matching types at those values.
        /// </summary>
        private enum CombatType
        {
            Standard,
            Ambush,
            Sneak
        }
    }
}
