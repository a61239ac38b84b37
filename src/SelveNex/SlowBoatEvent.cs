/*
 * On trigger, sets a slowing speed target on the game's boat, but only if the boat exists and has
 * a captain who is on a boat.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Sellaren.SelveNex
{
    public class SlowBoatEvent : BoatEmbarkmentEvent
    {
        [SerializeField]
        private bool m_onlyApplyOnApproach;
        /// <summary>
        /// Keeps values saved under the old field name; the range limits the modifier to between 0
        /// and 1.
        /// </summary>
        [FormerlySerializedAs("slowSpeedTo")]
        [SerializeField, Range(0f, 1f)]
        private float m_slowSpeedTo = 0.5f;

        protected override void Start()
        {
            base.Start();
        }

        public override void Trigger(Collider collider, GameObject sender)
        {
            Boat boat = SelveNexGame.ATInstance.boat;
            if (boat && boat.captain && boat.captain.IsOnABoat())
            {
                boat.slowingSpeedModifierTarget = m_slowSpeedTo;
                // With approach-only set, the slowdown is centred on this event's position;
                // otherwise a zero vector is passed.
                boat.slowingSpeedCenter = m_onlyApplyOnApproach ? transform.position : Vector3.zero;
            }
        }
    }
}
