/*
 * Hides a highlight ring while any player pawn is inside this object's trigger and shows it again
 * once the last one leaves. Players are tracked by player type rather than by pawn, so two pawns
 * of the same type count once.
 */
using Sellaren.SelveNex;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class QuestHighlightProximityActivator : MonoBehaviour
    {
        // Self references:
        [SerializeField] protected GameObject m_highlightRing = null; // The game object of the highlight ring.

        // Local instances:
        private List<ATPlayerPawn.PlayerType> m_playersClose = new List<ATPlayerPawn.PlayerType>();

		private void OnTriggerEnter(Collider other)
		{
            ATPlayerPawn player = other.GetComponent<ATPlayerPawn>();

            if (player != null)
            {
                if (!m_playersClose.Contains(player.playerType))
                {
                    m_playersClose.Add(player.playerType);
                }

                if (m_highlightRing != null)
                {
                    // Hidden on every player entry, even when that type was already counted.
                    m_highlightRing.SetActive(false);
                }
            }
        }

		private void OnTriggerExit(Collider other)
		{
            ATPlayerPawn player = other.GetComponent<ATPlayerPawn>();

            if (player != null)
            {
                if (m_playersClose.Contains(player.playerType))
                {
                    m_playersClose.Remove(player.playerType);
                }

                // Example: Finn and Jake enter and Jake leaves, giving a count of 1 and a ring
                // that stays hidden; Finn then leaves, the count is 0 and the ring shows.
                if (m_playersClose.Count == 0 && m_highlightRing != null)
                {
                    m_highlightRing.SetActive(true);
                }
            }
        }
    }
}
