using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// Something AI pawns of the chosen types walk to and look at; a lower Priority number is
    /// preferred.
    /// </summary>
    public class PointOfInterest : MonoBehaviour
    {
        [SerializeField, EnumFlags]
        private TypeOfAI m_seenBy = TypeOfAI.Incidental;

        [SerializeField]
        private int m_priority;

        [SerializeField]
        [Tooltip("Set this to true if pawns should follow this point when it moves.")]
        private bool m_canMove;

        [SerializeField]
        [Tooltip("Seconds a pawn stays looking at this point.")]
        private float m_stopTime = 3f;

        public int Priority { get { return m_priority; } }
        public bool CanMove { get { return m_canMove; } }
        public float StopTime { get { return m_stopTime; } }

        public bool CanBeSeenBy(TypeOfAI typeOfAI)
        {
            return (m_seenBy & typeOfAI) != 0;
        }
    }
}
