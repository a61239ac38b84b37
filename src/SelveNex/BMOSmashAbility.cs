/*
 * Smash attack ability gated on the controller's CanAttack that hands activation to the
 * controller's BMO attack; it never calls the base Activate, so IsActive stays false and the
 * tutorial hook is skipped.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Sellaren.SelveNex
{
    public class BMOSmashAbility : BaseAbility
    {
        ATPlayerController m_playerController;

        private void Awake()
        {
            m_playerController = GetComponent<ATPlayerController>();
        }

        public override bool CanActivateAbility()
        {
            return m_playerController.CanAttack;
        }

        public override bool CanSwitchLeader()
        {
            return true;
        }

        public override void Activate()
        {
            m_playerController.TriggerBMOAttack();

            Debug.Log("Activate Smash Ability");
        }
    }
}
