/*
 * Animation event receiver that relays Jake's fish-grab start and end to the assigned boat, doing
 * nothing when no boat is assigned.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class JakeHandAnimationHandler : MonoBehaviour
    {
        [SerializeField]
        private Boat m_boat;

        public void FishGrab()
        {
            if (m_boat != null)
            {
                m_boat.FishGrab();
            }
        }

        public void EndFishGrab()
        {
            if (m_boat != null)
            {
                m_boat.EndFishGrabHand();
            }
        }
    }
}
