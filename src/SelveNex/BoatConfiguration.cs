/*
 * Groups the tuning values for a boat's speed limits, acceleration, braking, drag, steering
 * ramp-up and idle bobbing and swaying into one serializable struct, so they can be stored and
 * passed as a single value.
 */
using UnityEngine;
namespace Sellaren.SelveNex {
    [System.Serializable]
    public struct BoatConfiguration
    {
        public float maxReverseSpeed; //maxReverseSpeed
        public float maxSpeed; //maxSpeed
        public float maxSpeedSlowLoading; //maxSpeedSlowLoading
        public float brakingSpeed; //brakingSpeed
        public float acceleration; //acceleration
        public float reverseAcceleration; // reverseAcceleration
        public float drag; //drag
        public float standardSteeringSpeed; //standardSteeringSpeed
        public float maxSteeringSpeed; //maxSteeringSpeed
        public float maxSteerSpeedIncreaseTime; //maxSteerSpeedIncreaseTime
        public float maxSteerSpeedDecreaseTime; //maxSteerSpeedDecreaseTime
        public float percentageSteeringStopped;
        public float bobbingSpeed; //bobbingSpeed
        public float bobbingHeight; //bobbingHeight
        public float swayingSpeed; //swayingSpeed
        public float swayingDistance; //swayingDistance;
        public float swayCenterMaxDistance;
        public float swayCenterMoveSpeed;
        /// <summary>
        /// Returns the stored maxSpeed unchanged, with no slow-loading or reverse limit applied.
        /// </summary>
        public float GetMaxSpeed() {
            return maxSpeed;
        }
    }
}
