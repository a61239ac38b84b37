/*
 * Toggleable torch ability: activation shows the assigned torch object and fires the torch
 * tutorial. The torch turns off when the primary ability input is pressed again or when the party
 * switches leader.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class BMOTorchAbility : BaseAbility
    {
        [SerializeField]
        GameObject m_torch;

        protected override void Start()
        {
            base.Start();

            // Subscribed here and removed in OnDestroy, so the party must already exist when Start
            // runs.
            SelveNexGame.ATInstance.party.OnLeaderSwitch += DeactivateTorch;
        }

        private void DeactivateTorch(ATPlayerPawn pawn)
        {
            if (IsActive)
            {
                Deactivate();
            }
        }

        public override bool CanSwitchLeader()
        {
            return true;
        }

        public override void Activate()
        {
            // Without a torch, activation does nothing and the ability is never marked active.
            if (m_torch == null)
                return;

            base.Activate();

            m_torch.SetActive(true);

            SelveNexGame.ATInstance.tutorial.Trigger(Tutorial.Type.BMOTorch);
        }

        public override void UpdateAbility()
        {
            if (m_atInput.primaryAbilityWasPressed)
            {
                Deactivate();
            }
        }

        public override void Deactivate()
        {
            base.Deactivate();

            m_torch.SetActive(false);
        }

        private void OnDestroy()
        {
            if (Singleton<Game>.HasInstance)
            {
                SelveNexGame.ATInstance.party.OnLeaderSwitch -= DeactivateTorch;
            }
        }
    }
}
