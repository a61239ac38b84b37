/*
 * When a player pawn triggers it, moves each party member that is present to that member's own
 * target position and rotation. If the leader is on a scooter, the jake member's StopScooter is
 * called first. Trigger reads each present member's target without a null check, and OnValidate
 * logs an editor error for every target left unassigned.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    [HelpURL("http://wiki.example/mediawiki/SelveNex/WikiDocs/SelveNex/Triggers/Events/TeleportPartyEvent")]
    public class TeleportPartyEvent : TriggerEvent
    {
        [SerializeField] private Transform m_targetFinn;
        [SerializeField] private Transform m_targetJake;
        [SerializeField] private Transform m_targetMarceline;
        [SerializeField] private Transform m_targetBMO;


        public override void Trigger(Collider collider, GameObject sender)
        {
            ATPlayerPawn pawn = collider.gameObject.GetComponent<ATPlayerPawn>();

            // Colliders without a player pawn are ignored.
            if (pawn == null)
            {
                return;
            }

            // The scooter is stopped before any member is moved, with true passed to StopScooter.
            if (pawn.party.leader.IsOnScooter())
            {
                pawn.party.jake.StopScooter(true);
            }

            // Members absent from the party are skipped, so their targets are never read at
            // runtime.
            if (pawn.party.finn != null)
            {
                pawn.party.TeleportIndividual(ATPlayerPawn.PlayerType.Finn, m_targetFinn.position, m_targetFinn.rotation);
            }

            if (pawn.party.jake != null)
            {
                pawn.party.TeleportIndividual(ATPlayerPawn.PlayerType.Jake, m_targetJake.position, m_targetJake.rotation);
            }

            if (pawn.party.marceline != null)
            {
                pawn.party.TeleportIndividual(ATPlayerPawn.PlayerType.Marceline, m_targetMarceline.position, m_targetMarceline.rotation);
            }

            if (pawn.party.bmo != null)
            {
                pawn.party.TeleportIndividual(ATPlayerPawn.PlayerType.BMO, m_targetBMO.position, m_targetBMO.rotation);
            }
        }

        /// <summary>
        /// Runs in the editor when the script loads or a value changes; it only logs errors and
        /// blocks nothing.
        /// </summary>
        private void OnValidate()
        {
            GameObject gameObject = this.gameObject;
            if (m_targetFinn == null)
                Debug.LogError("No valid target for Finn specified.", gameObject);
            if (m_targetJake == null)
                Debug.LogError("No valid target for Jake specified.", gameObject);
            if (m_targetMarceline == null)
                Debug.LogError("No valid target for Marceline specified.", gameObject);
            if (m_targetBMO == null)
                Debug.LogError("No valid target for BMO specified.", gameObject);
        }
    }
}
