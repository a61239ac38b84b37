/*
 * Controls one navigation beacon's visuals and sound. Activate borrows a pooled particle object of
 * the configured type at the beacon's position, plays it and starts the looping sound. Deactivate
 * stops the particles, returns the object to the pool and stops the sound, but only while the
 * particles are playing.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class NavBeacon : MonoBehaviour
    {
        [SerializeField]
        private string m_sndBeaconLoopEvent;

        [SerializeField]
        private NavBeaconPool.ObjectType m_particleType;

        private ParticleObject m_particleObject;

        private int m_sndBeaconLoopEventID;

        private void Awake()
        {
            this.m_sndBeaconLoopEventID = Fabric.EventManager.GetIDFromEventName(this.m_sndBeaconLoopEvent);

            // At Awake no particle object is held yet, so the guarded Deactivate does nothing.
            Deactivate();
        }

        public void Activate()
        {
            this.m_particleObject = Singleton<NavBeaconPool>.Instance.GetFromPool ((int)this.m_particleType, transform.position);

            // The particles and loop sound start only if the pool returned an object that has a
            // particle system.
            if (this.m_particleObject && this.m_particleObject.particles)
            {
                // Passing true also plays child particle systems; Stop(true) below stops them the
                // same way.
                this.m_particleObject.particles.Play(true);
                Fabric.EventManager.Instance.PostEvent (this.m_sndBeaconLoopEventID, Fabric.EventAction.PlaySound, gameObject);
            }
        }

        public void Deactivate()
        {
            if (this.m_particleObject && this.m_particleObject.particles && this.m_particleObject.particles.isPlaying)
            {
                this.m_particleObject.particles.Stop (true);
                Singleton<NavBeaconPool>.Instance.ReturnToPool((int)m_particleType, m_particleObject);
                Fabric.EventManager.Instance.PostEvent (this.m_sndBeaconLoopEventID, Fabric.EventAction.StopSound, gameObject);
            }
        }
    }
}
