/*
 * Instant ability that never stays active. Activate marks it active through the base class, fires
 * BMO's configured event trigger and immediately deactivates. Only after that does it post the
 * activation sound and spawn a pooled effect at this object's position, so the ability is already
 * inactive when they play.
 */
using UnityEngine;
using Fabric;

namespace Sellaren.SelveNex
{
    public class BMOElectroChargeAbility : BaseAbility
    {
        [SerializeField]
        string m_sndActivateEvent;
        [SerializeField]
        VFXPool.ObjectType m_vfxActivation;

        int m_sndActivateEventID = 0;

        private void Awake()
        {
            // The event name is resolved to an ID once here, so each activation posts by ID.
            m_sndActivateEventID = Fabric.EventManager.GetIDFromEventName(m_sndActivateEvent);
        }

        public override void Activate()
        {
            base.Activate();

            ChargeComplete();
            Fabric.EventManager.Instance.PostEvent(m_sndActivateEventID, EventAction.PlaySound, gameObject);
            Singleton<VFXPool>.Instance.GetFromPool((int)m_vfxActivation, transform.position, true);
        }

        private void ChargeComplete()
        {
            ATPlayerPawn bmo = SelveNexGame.ATInstance.party.bmo;

            if (bmo.abilityData.eventTrigger != null)
            {
                bmo.abilityData.eventTrigger.Trigger(null, gameObject);
            }

            Deactivate();
        }
    }
}
