/*
 * Applies a movement speed modifier to a player pawn while it is inside this trigger, accepting
 * only colliders tagged "Player" that carry an ATPlayerPawn.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class OverrideMovementSpeed : MonoBehaviour
    {
		// Changes to this script may require changes to RenderSpeedModifierData.speedModifier on the map

        [SerializeField] private float m_speedModifier = 1f;

        protected virtual void OnTriggerEnter(Collider collider)
        {
            if (collider.CompareTag("Player"))
            {
                ATPlayerPawn atPlayerPawn = collider.GetComponent<ATPlayerPawn>();
                if (atPlayerPawn)
                {
                    atPlayerPawn.SetOverrideMovementSpeed(m_speedModifier);
                }
            }
        }

        protected virtual void OnTriggerExit(Collider collider)
        {
            if (collider.CompareTag("Player"))
            {
                ATPlayerPawn atPlayerPawn = collider.GetComponent<ATPlayerPawn>();
                if (atPlayerPawn)
                {
                    // Exit passes the same value that enter applied, so each removal matches its
                    // application.
                    atPlayerPawn.RemoveOverrideMovementSpeed(m_speedModifier);
                }
            }
        }
    }
}
