// Stand-in for UnityEngine.Playables and the parts of UnityEngine.Timeline the game uses (playables, their graph, PlayableAsset, PlayableDirector, ExposedReference): keeps what the game builds and sets, and the graph connects a playable to another's input with its weight, as a timeline's tracks do; no timeline is played.
using System.Collections.Generic;

namespace UnityEngine
{
    public interface IExposedPropertyTable
    {
    }

    // No scene table holds bindings in the stand-in, so a reference resolves to its default value.
    public struct ExposedReference<T> where T : Object
    {
        public Object defaultValue;

        public T Resolve(IExposedPropertyTable resolver)
        {
            return defaultValue as T;
        }
    }
}

namespace UnityEngine.Playables
{
    public struct FrameData
    {
    }

    public struct PlayableBinding
    {
    }

    public struct PlayableGraph
    {
        internal IExposedPropertyTable m_Resolver;

        public IExposedPropertyTable GetResolver()
        {
            return m_Resolver;
        }

        // Makes the source the destination's input at the port; false for a port it does not have.
        public bool Connect(Playable source, int sourceOutputPort, Playable destination, int destinationInputPort)
        {
            if (destination.m_Node == null || destinationInputPort < 0 || destinationInputPort >= destination.m_Node.inputs.Length) return false;
            destination.m_Node.inputs[destinationInputPort] = source;
            return true;
        }
    }

    // One node of a graph: its behaviour and its inputs with their weights.
    internal sealed class PlayableNode
    {
        internal object behaviour;
        internal Playable[] inputs;
        internal float[] weights;
    }

    public struct Playable
    {
        internal PlayableNode m_Node;

        public int GetInputCount()
        {
            return m_Node != null ? m_Node.inputs.Length : 0;
        }

        public Playable GetInput(int inputPort)
        {
            return m_Node != null && inputPort >= 0 && inputPort < m_Node.inputs.Length ? m_Node.inputs[inputPort] : default(Playable);
        }

        public float GetInputWeight(int inputIndex)
        {
            return m_Node != null && inputIndex >= 0 && inputIndex < m_Node.weights.Length ? m_Node.weights[inputIndex] : 0f;
        }

        public void SetInputWeight(int inputIndex, float weight)
        {
            if (m_Node != null && inputIndex >= 0 && inputIndex < m_Node.weights.Length) m_Node.weights[inputIndex] = weight;
        }
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        private PlayableNode m_Node;

        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0)
        {
            var node = new PlayableNode { behaviour = new T(), inputs = new Playable[inputCount], weights = new float[inputCount] };
            return new ScriptPlayable<T> { m_Node = node };
        }

        public T GetBehaviour()
        {
            return m_Node != null ? m_Node.behaviour as T : null;
        }

        public static implicit operator Playable(ScriptPlayable<T> playable)
        {
            return new Playable { m_Node = playable.m_Node };
        }

        public static explicit operator ScriptPlayable<T>(Playable playable)
        {
            return new ScriptPlayable<T> { m_Node = playable.m_Node };
        }
    }

    public abstract class PlayableBehaviour
    {
        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
        }
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        // Unity's default for an asset that does not say: unbounded.
        public virtual double duration
        {
            get { return double.PositiveInfinity; }
        }

        public virtual IEnumerable<PlayableBinding> outputs
        {
            get { return new PlayableBinding[0]; }
        }

        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    public class PlayableDirector : Behaviour, IExposedPropertyTable
    {
        public PlayableAsset playableAsset { get; set; }
        public PlayState state { get; private set; }
        public void Play()
        {
            state = PlayState.Playing;
        }
    }
    public enum PlayState
    {
        Paused,
        Playing
    }
}

namespace UnityEngine.Timeline
{
    using UnityEngine.Playables;

    public interface IPropertyCollector
    {
    }

    public interface IPropertyPreview
    {
        void GatherProperties(PlayableDirector director, IPropertyCollector driver);
    }
}
