// Stand-in for UnityEngine's AudioListener and UnityEngine.Audio's mixer types: keeps the values and the snapshot the game sets; nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
    }
}

namespace UnityEngine.Audio
{
    public enum AudioMixerUpdateMode
    {
        Normal = 0,
        UnscaledTime = 1
    }

    public class AudioMixer : Object
    {
        [System.NonSerialized]
        private Dictionary<string, float> m_values = new Dictionary<string, float>();

        public AudioMixerUpdateMode updateMode { get; set; }

        // Not a Unity member: the snapshot last transitioned to, so the stand-in can report it.
        public AudioMixerSnapshot currentSnapshot { get; internal set; }

        public bool SetFloat(string name, float value)
        {
            m_values[name] = value;
            return true;
        }

        // False, with value 0, for a parameter that was never set.
        public bool GetFloat(string name, out float value)
        {
            return m_values.TryGetValue(name, out value);
        }
    }

    public class AudioMixerSnapshot : Object
    {
        // Settable here so the stand-in can join a snapshot to its mixer.
        public AudioMixer audioMixer { get; set; }

        public void TransitionTo(float timeToReach)
        {
            if (audioMixer != null)
            {
                audioMixer.currentSnapshot = this;
            }
        }
    }
}
