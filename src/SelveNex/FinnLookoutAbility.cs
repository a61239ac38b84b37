/*
 * One-shot ability. If Finn's start transform carries a PirateLookout that is not yet activated,
 * Activate forces it on and fires Finn's event trigger. It then always deactivates, which also
 * tells Finn's player controller to stop the ability.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Sellaren.SelveNex
{
    public class FinnLookoutAbility : BaseAbility
    {
        public override void Activate()
        {
            base.Activate();

            ATPlayerPawn finn = SelveNexGame.ATInstance.party.finn;

            // Without a start transform, nothing happens beyond the activate and deactivate pair.
            if (finn.abilityData.characterStartTransform != null)
            {
                var lookout = finn.abilityData.characterStartTransform.GetComponent<PirateLookout>();

                // Force player activation if Finn has not yet started the lookout
                if (lookout != null && !lookout.IsLookoutActivated)
                {
                    lookout.ActivateLookout(true, true);

                    if (finn.abilityData.eventTrigger != null)
                    {
                        finn.abilityData.eventTrigger.Trigger(null, gameObject);
                    }
                }
            }

            // Deactivate runs on every path, so IsActive is only true within this call.
            Deactivate();
        }

        public override void Deactivate()
        {
            base.Deactivate();

            ATPlayerPawn finn = SelveNexGame.ATInstance.party.finn;
            ATPlayerController controller = finn.GetController() as ATPlayerController;
            controller.StopAbility();
        }
    }
}
