/*
 * Splits the party on trigger by passing the chosen new leader type, the combined member types and
 * the anchor transforms to the game's SplitParty.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class SplitPartyEvent : TriggerEvent
    {
        [EnumFlags]
        [SerializeField] private ATPlayerPawn.PlayerType m_members = ATPlayerPawn.PlayerType.None;
        [SerializeField] private ATPlayerPawn.PlayerType m_newPartyLeader = ATPlayerPawn.PlayerType.None;
        /// <summary>
        /// Four anchor slots, hidden from the inspector.
        /// </summary>
        [SerializeField, HideInInspector] private Transform[] m_anchorPoints = new Transform[4];

        public override void Trigger(Collider collider, GameObject sender)
        {
            SelveNexGame ATInstance = SelveNexGame.ATInstance;
            ATInstance.SplitParty(m_newPartyLeader, m_members, m_anchorPoints);
        }
    }
}
