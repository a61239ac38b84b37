// Stand-in for UnityEngine's animation types (Animator, its controllers, clips, states, Animation, StateMachineBehaviour): keeps the parameters and states the game sets and gives them back; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullUpdateTransforms = 1,
        CullCompletely = 2
    }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath;
        internal int m_Name;
        internal int m_Tag;
        internal float m_Length;
        internal float m_NormalizedTime;

        public int fullPathHash
        {
            get { return m_FullPath; }
        }

        public int shortNameHash
        {
            get { return m_Name; }
        }

        // The stand-in has no controller, so a state's tag is taken to be its short name.
        public int tagHash
        {
            get { return m_Tag; }
        }

        public float length
        {
            get { return m_Length; }
        }

        public float normalizedTime
        {
            get { return m_NormalizedTime; }
        }
    }

    public struct AnimatorClipInfo
    {
        internal AnimationClip m_Clip;
        internal float m_Weight;

        public AnimationClip clip
        {
            get { return m_Clip; }
        }

        public float weight
        {
            get { return m_Weight; }
        }
    }

    public class AnimatorControllerParameter
    {
        internal string m_Name;
        internal int m_NameHash;

        public string name
        {
            get { return m_Name; }
        }

        public int nameHash
        {
            get { return m_NameHash; }
        }
    }

    public class Animator : Behaviour
    {
        // Names seen by StringToHash, so a state or parameter set by hash can be named again.
        private static readonly Dictionary<int, string> s_names = new Dictionary<int, string>();

        [System.NonSerialized]
        private Dictionary<int, bool> m_bools = new Dictionary<int, bool>();
        [System.NonSerialized]
        private Dictionary<int, int> m_ints = new Dictionary<int, int>();
        [System.NonSerialized]
        private Dictionary<int, float> m_floats = new Dictionary<int, float>();
        [System.NonSerialized]
        private List<int> m_parameterOrder = new List<int>();
        private int m_stateHash;
        private float m_stateTime;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public float speed { get; set; } = 1f;
        public Avatar avatar { get; set; }

        public bool isInitialized
        {
            get { return isActiveAndEnabled; }
        }

        public Vector3 deltaPosition
        {
            get { return Vector3.zero; }
        }

        public Quaternion deltaRotation
        {
            get { return Quaternion.identity; }
        }

        public Vector3 rootPosition
        {
            get { return transform.position; }
        }

        public Quaternion rootRotation
        {
            get { return transform.rotation; }
        }

        public AnimatorControllerParameter[] parameters
        {
            get
            {
                // Lists only the ids set so far, in the order first set, with a null name for an
                // id never passed to StringToHash; Unity lists the controller's parameters, with
                // their types.
                var result = new AnimatorControllerParameter[m_parameterOrder.Count];
                for (int i = 0; i < result.Length; i++)
                {
                    string name;
                    s_names.TryGetValue(m_parameterOrder[i], out name);
                    result[i] = new AnimatorControllerParameter { m_Name = name, m_NameHash = m_parameterOrder[i] };
                }
                return result;
            }
        }

        // FNV-1a over the UTF-16 code units: stable across runs and platforms.
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                if (name != null)
                {
                    for (int i = 0; i < name.Length; i++)
                    {
                        hash ^= name[i];
                        hash *= 16777619;
                    }
                }
                int result = (int)hash;
                lock (s_names)
                {
                    s_names[result] = name;
                }
                return result;
            }
        }

        private void Touch(int id)
        {
            if (!m_parameterOrder.Contains(id))
            {
                m_parameterOrder.Add(id);
            }
        }

        public void SetBool(string name, bool value)
        {
            SetBool(StringToHash(name), value);
        }

        public void SetBool(int id, bool value)
        {
            // Any id becomes a parameter when it is first set, whereas Unity has only the
            // controller's parameters and warns on an unknown one.
            Touch(id);
            m_bools[id] = value;
        }

        public bool GetBool(int id)
        {
            bool value;
            m_bools.TryGetValue(id, out value);
            return value;
        }

        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void SetTrigger(int id)
        {
            // A trigger here is just a bool set to true, so GetBool reads it and it stays set
            // until ResetTrigger or Rebind; in Unity, a transition that uses the trigger resets
            // it.
            SetBool(id, true);
        }

        public void ResetTrigger(string name)
        {
            ResetTrigger(StringToHash(name));
        }

        public void ResetTrigger(int id)
        {
            SetBool(id, false);
        }

        public void SetInteger(string name, int value)
        {
            SetInteger(StringToHash(name), value);
        }

        public void SetInteger(int id, int value)
        {
            Touch(id);
            m_ints[id] = value;
        }

        public int GetInteger(int id)
        {
            int value;
            m_ints.TryGetValue(id, out value);
            return value;
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(StringToHash(name), value);
        }

        public void SetFloat(int id, float value)
        {
            Touch(id);
            m_floats[id] = value;
        }

        public float GetFloat(string name)
        {
            return GetFloat(StringToHash(name));
        }

        public float GetFloat(int id)
        {
            float value;
            m_floats.TryGetValue(id, out value);
            return value;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            // Any hash is accepted and the layer is ignored. The time set here never advances,
            // whereas Unity warns on an unknown state and moves the time as the state plays.
            m_stateHash = stateNameHash;
            m_stateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            // The state changes at once and the duration is ignored, whereas Unity blends the old
            // state out over that duration.
            Play(StringToHash(stateName), layer, normalizedTimeOffset);
        }

        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            Play(stateHashName, layer, normalizedTimeOffset);
        }

        public void StopPlayback()
        {
        }

        // Back to the default state with the parameters cleared, as a rebind does.
        public void Rebind()
        {
            m_bools.Clear();
            m_ints.Clear();
            m_floats.Clear();
            m_parameterOrder.Clear();
            m_stateHash = 0;
            m_stateTime = 0f;
        }

        // A state played by a short name "X" has the full path "Base Layer.X"; one played by a
        // full path "L.X" has the short name "X". An unnamed hash stands for both.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            var info = new AnimatorStateInfo();
            info.m_FullPath = m_stateHash;
            info.m_Name = m_stateHash;
            string name;
            if (m_stateHash != 0 && s_names.TryGetValue(m_stateHash, out name) && name != null)
            {
                int dot = name.LastIndexOf('.');
                if (dot >= 0)
                {
                    info.m_Name = StringToHash(name.Substring(dot + 1));
                }
                else
                {
                    info.m_FullPath = StringToHash("Base Layer." + name);
                }
            }
            info.m_Tag = info.m_Name;
            info.m_NormalizedTime = m_stateTime;
            return info;
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            // Always empty, unlike Unity, which lists the clips playing on the layer.
            return new AnimatorClipInfo[0];
        }
    }

    public class RuntimeAnimatorController : Object
    {
        // Settable so a test or the player program can give the controller its clips.
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private RuntimeAnimatorController m_controller;

        public AnimatorOverrideController()
        {
        }

        public AnimatorOverrideController(RuntimeAnimatorController controller)
        {
            runtimeAnimatorController = controller;
        }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get
            {
                return m_controller;
            }
            set
            {
                m_controller = value;
                animationClips = value != null ? (AnimationClip[])value.animationClips.Clone() : new AnimationClip[0];
            }
        }

        public void ApplyOverrides(IList<KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            AnimationClip[] clips = animationClips;
            for (int o = 0; o < overrides.Count; o++)
            {
                for (int i = 0; i < clips.Length; i++)
                {
                    // Clips are replaced in place and matched by reference, so a later override
                    // keyed by the first clip no longer finds it; in Unity, the keys stay the
                    // controller's own clips.
                    if (ReferenceEquals(clips[i], overrides[o].Key))
                    {
                        clips[i] = overrides[o].Value;
                    }
                }
            }
        }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public bool legacy { get; set; }

        public void SampleAnimation(GameObject go, float time)
        {
        }
    }

    public class Avatar : Object
    {
    }

    public class AnimationState
    {
        public string name { get; set; }
        public AnimationClip clip { get; set; }
        public float time { get; set; }
        public float length { get; set; }
        public float speed { get; set; } = 1f;
    }

    public class Animation : Behaviour
    {
        [System.NonSerialized]
        private Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }

        // The state of the clip of that name, or null when the component has no such clip.
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (m_states.TryGetValue(name, out state))
                {
                    return state;
                }
                // Only the default clip is known here, so any other name gives null, whereas Unity
                // has a state for every clip on the component.
                if (clip != null && clip.name == name)
                {
                    state = new AnimationState { name = name, clip = clip, length = clip.length };
                    m_states[name] = state;
                    return state;
                }
                return null;
            }
        }

        public bool Play()
        {
            // Only reports whether a default clip exists; nothing starts playing, unlike in Unity.
            return clip != null;
        }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        /// <summary>
        /// The stub Animator never calls these methods, whereas Unity calls them as states are
        /// entered, updated and left.
        /// </summary>
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
