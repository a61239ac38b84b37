/*
 * Pickup variant holding a serialized AI state machine reference.
 */
using UnityEngine;

namespace Sellaren.SelveNex {
    public class PickupPenguin : Pickup {
        [SerializeField] private ATAIStateMachine m_stateMachine;
    }
}
