/*
 * Tags its object as a sidequest at start and, on collider enter and exit, checks whether the
 * collider belongs to the party leader; both leader branches have empty bodies, so neither event
 * changes any state.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class SidequestProximityTrigger : MonoBehaviour
    {
        private Party m_party = null;

        void Start()
        {
            m_party = SelveNexGame.ATInstance.party;

            tag = "Sidequest";
        }

        void OnTriggerEnter(Collider other)
        {
            ATPlayerPawn player = other.GetComponent<ATPlayerPawn>();
            if (player != null && m_party.leader == player) //only check for party leader
            {
            }
        }

        void OnTriggerExit(Collider other)
        {
            ATPlayerPawn player = other.GetComponent<ATPlayerPawn>();
            if (player != null && m_party.leader == player) //only check for party leader
            {
            }
        }
    }
}
