/*
 * Teleports the triggering pawn's party to the target position: either the whole party, or only
 * the member types selected in m_players when m_teleportPartyMembers is set.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    [HelpURL("http://wiki.example/mediawiki/SelveNex/WikiDocs/SelveNex/Triggers/Events/TeleportEvent")]
    public class TeleportEvent : TriggerEvent
    {
        [SerializeField] private bool m_teleportPartyMembers = false;
        [EnumFlags]
        [SerializeField] private ATPlayerPawn.PlayerType m_players = ATPlayerPawn.PlayerType.None;
        [SerializeField] private Transform m_target;

        public override void Trigger(Collider collider, GameObject sender)
        {
            // The collider must carry an ATPlayerPawn, since its party is used without a null
            // check.
            ATPlayerPawn pawn = collider.gameObject.GetComponent<ATPlayerPawn>();

            if (m_teleportPartyMembers)
            {
                pawn.party.Teleport(m_players, m_target.position);
            }
            else
            {
                pawn.party.Teleport(m_target.position);
            }
        }

        /// <summary>
        /// Lets other code replace the destination at runtime.
        /// </summary>
        public void SetTarget(Transform target)
        {
            m_target = target;
        }
    }
}
