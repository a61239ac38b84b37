/*
 * On trigger, asks the CameraController singleton to shake with the serialized magnitude, speed
 * and duration, ignoring collider and sender.
 */
using UnityEngine;

namespace Sellaren
{
    public class CameraShakeEvent : TriggerEvent
    {
        [SerializeField]
        private float m_magnitude;
        [SerializeField]
        private float m_speed;
        [SerializeField]
        private float m_duration;

        public override void Trigger(Collider collider, GameObject sender)
        {
            Singleton<CameraController>.Instance.Shake(this.m_magnitude, this.m_speed, this.m_duration);
        }
    }
}
