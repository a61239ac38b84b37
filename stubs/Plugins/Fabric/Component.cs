// Stand-in for Fabric's Component: an audio component on a GameObject; keeps whether it plays, is paused, and its 3D settings; no sound.
using UnityEngine;

namespace Fabric
{
    public class Component : MonoBehaviour
    {
        public bool _isComponentActive;

        public float MaxDistance { get; set; } = 500f;

        public float PanLevel { get; set; } = 1f;

        public AudioComponentState CurrentState { get; protected set; } = AudioComponentState.Stopped;

        public bool IsPaused { get; private set; }

        public void Pause(bool pause)
        {
            IsPaused = pause;
        }

        /// <summary>
        /// Called when an event this component listens to is played.
        /// </summary>
        public virtual void PlayInternal(ComponentInstance zComponentInstance, float target, float curve, bool dontPlayComponents)
        {
            _isComponentActive = true;
            CurrentState = AudioComponentState.Playing;
        }

        /// <summary>
        /// Called when an event this component listens to is stopped.
        /// </summary>
        public virtual void StopInternal(bool stopInstances, bool forceStop, float target, float curve, double scheduleEnd = 0)
        {
            _isComponentActive = false;
            CurrentState = AudioComponentState.Stopped;
        }

        /// <summary>
        /// Tears the component down; the stand-in holds nothing to release.
        /// </summary>
        public virtual void Destroy()
        {
        }
    }
}
