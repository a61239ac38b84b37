// Stand-in for Unity's player loop, Time, coroutines and yield instructions. Engine.RunFrames is the one
// entry the player program and the tests call to run frames: Start, FixedUpdate, the physics step,
// Update, coroutines, Invoke, the nav agents' moves, LateUpdate, end-of-frame coroutines and destruction, in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public const float FrameStep = 1f / 60f;
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; internal set; } = FrameStep;
        public static float unscaledDeltaTime { get; internal set; } = FrameStep;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_waitUntil = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_waitUntil < 0f) m_waitUntil = Time.realtimeSinceStartup + waitTime;
                // realtimeSinceStartup moves only with frames in this stub, so a one-second
                // realtime wait ends after 60 frames, whatever the wall clock does.
                if (Time.realtimeSinceStartup < m_waitUntil) return true;
                m_waitUntil = -1f;
                return false;
            }
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting { get { return !m_predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting { get { return m_predicate(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Immediate, Update, FixedUpdate, EndOfFrame }

        readonly MonoBehaviour m_owner;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        object m_waitingOn;
        float m_resumeAt;
        int m_lastFrame = -1;
        internal IEnumerator Root { get; }
        internal bool Done { get; private set; }

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            Root = routine;
            m_stack.Push(routine);
        }

        internal void Stop()
        {
            Done = true;
            m_owner.m_coroutines.Remove(this);
        }

        bool Ready(Phase phase)
        {
            if (phase == Phase.Update && Time.frameCount <= m_lastFrame && !(m_waitingOn is Coroutine)) return false;
            switch (m_waitingOn)
            {
                case null: return phase == Phase.Update || phase == Phase.Immediate;
                case WaitForSeconds _: return phase == Phase.Update && Time.time >= m_resumeAt;
                case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
                case WaitForFixedUpdate _: return phase == Phase.FixedUpdate;
                case Coroutine other: return phase == Phase.Update && other.Done;
                case AsyncOperation op: return phase == Phase.Update && op.isDone;
                default: return phase == Phase.Update;
            }
        }

        // Runs the coroutine until its next yield, if what it waits on is over in this phase.
        internal void Step(Phase phase)
        {
            if (Done) return;
            if (phase != Phase.Immediate && !Ready(phase)) return;
            m_waitingOn = null;
            m_lastFrame = Time.frameCount;
            while (!Done)
            {
                if (m_owner == null) { Stop(); return; }
                IEnumerator top = m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (Done) return;
                if (!more)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested && !(yielded is CustomYieldInstruction))
                {
                    m_stack.Push(nested);
                    continue;
                }
                if (yielded is CustomYieldInstruction custom)
                {
                    if (!custom.keepWaiting) { m_waitingOn = null; return; }
                    m_stack.Push(custom);
                    return;
                }
                m_waitingOn = yielded;
                if (yielded is WaitForSeconds wait) m_resumeAt = Time.time + wait.m_Seconds;
                return;
            }
        }
    }

    // The frame loop: what Unity's player runs between two rendered frames.
    public static class Engine
    {
        static readonly List<Component> s_live = new List<Component>();
        static readonly HashSet<Component> s_liveSet = new HashSet<Component>();
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        static float s_fixedAccumulator;

        internal static void Register(Component component)
        {
            if (s_liveSet.Add(component)) s_live.Add(component);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var c in s_live.ToArray())
            {
                if (c.m_destroyed) continue;
                if (c is MonoBehaviour mb) yield return mb;
            }
        }

        // The live components of a kind on active objects.
        internal static IEnumerable<T> Live<T>() where T : Component
        {
            for (int i = 0; i < s_live.Count; i++)
            {
                if (s_live[i] is T component && !component.m_destroyed && component.gameObject.activeInHierarchy) yield return component;
            }
        }

        /// <summary>Runs the given number of frames.</summary>
        public static void RunFrames(int frames)
        {
            for (int i = 0; i < frames; i++) RunFrame();
        }

        /// <summary>Runs frames until the condition holds or the frame budget is spent; says whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                RunFrame();
            }
            return condition();
        }

        static void RunFrame()
        {
            Time.frameCount++;
            // Each frame advances the clocks by exactly 1/60 of a second, unlike Unity, where they
            // follow the measured length of each frame. With timeScale 0.5, deltaTime is 1/120 and
            // time grows by that much per frame.
            Time.unscaledDeltaTime = Time.FrameStep;
            Time.deltaTime = Time.FrameStep * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += Time.unscaledDeltaTime;
            Time.realtimeSinceStartup += Time.unscaledDeltaTime;
            Input.BeginFrame();
            SceneManagement.SceneManager.Tick();

            // Start, before any component's first Update.
            foreach (var mb in Behaviours())
            {
                if (!mb.m_started && mb.isActiveAndEnabled)
                {
                    mb.m_started = true;
                    Messages.Call(mb, "Start");
                }
            }

            s_fixedAccumulator += Time.deltaTime;
            // Nothing caps the fixed steps one frame may run, unlike Unity, which limits catch-up
            // with Time.maximumDeltaTime. With timeScale 30, a frame adds half a second and runs
            // 25 FixedUpdate passes.
            while (Time.fixedDeltaTime > 0f && s_fixedAccumulator >= Time.fixedDeltaTime)
            {
                s_fixedAccumulator -= Time.fixedDeltaTime;
                foreach (var mb in Behaviours()) if (mb.m_started && mb.isActiveAndEnabled) Messages.Call(mb, "FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                StepCoroutines(Coroutine.Phase.FixedUpdate);
            }

            foreach (var mb in Behaviours()) if (mb.m_started && mb.isActiveAndEnabled) Messages.Call(mb, "Update");
            StepCoroutines(Coroutine.Phase.Update);
            RunInvokes();
            // Nav agents move after the scripts' Update, before LateUpdate.
            foreach (var agent in Live<AI.NavMeshAgent>()) agent.Move(Time.deltaTime);
            foreach (var mb in Behaviours()) if (mb.m_started && mb.isActiveAndEnabled) Messages.Call(mb, "LateUpdate");
            StepCoroutines(Coroutine.Phase.EndOfFrame);
            ProcessDestroyQueue();
        }

        static void StepCoroutines(Coroutine.Phase phase)
        {
            foreach (var mb in Behaviours())
                foreach (var c in mb.m_coroutines.ToArray()) c.Step(phase);
        }

        static void RunInvokes()
        {
            foreach (var mb in Behaviours())
            {
                if (mb.m_invokes.Count == 0 || !mb.isActiveAndEnabled) continue;
                foreach (var pending in mb.m_invokes.ToArray())
                {
                    if (pending.Value > Time.time) continue;
                    mb.m_invokes.Remove(pending);
                    // A name that matches no method is skipped silently here, while Unity logs
                    // that the invoked method couldn't be called.
                    Messages.Call(mb, pending.Key);
                }
            }
        }

        static void ProcessDestroyQueue()
        {
            foreach (var pending in s_destroyQueue.ToArray())
            {
                if (pending.Value > Time.time) continue;
                s_destroyQueue.Remove(pending);
                if (pending.Key) pending.Key.DestroyNow();
            }
            s_live.RemoveAll(c => c.m_destroyed && s_liveSet.Remove(c));
        }

        /// <summary>Sends an application message (OnApplicationFocus, OnApplicationQuit, ...) to every live behaviour.</summary>
        public static void SendApplicationMessage(string message, object value)
        {
            foreach (var mb in Behaviours())
            {
                if (value == null) Messages.Call(mb, message);
                else Messages.CallWithValue(mb, message, value);
            }
        }

        /// <summary>Destroys every object and resets time, input and scenes, as a fresh start of the player.</summary>
        public static void Reset()
        {
            // OnDestroy handlers may make new objects (a singleton found missing is created again): destroy those too.
            Debug.muted = true;
            try
            {
                for (int round = 0; round < 10 && GameObject.s_all.Count > 0; round++)
                {
                    foreach (var go in GameObject.s_all.ToArray()) if (go.transform.parent == null) go.DestroyNow();
                }
            }
            finally
            {
                Debug.muted = false;
            }
            foreach (var go in GameObject.s_all.ToArray()) go.m_destroyed = true;
            GameObject.s_all.Clear();
            s_live.Clear();
            s_liveSet.Clear();
            s_destroyQueue.Clear();
            s_fixedAccumulator = 0f;
            Time.timeScale = 1f;
            Time.time = Time.unscaledTime = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Input.ResetAll();
            Resources.ClearCache();
            SceneManagement.SceneManager.ResetAll();
            AI.NavMesh.ResetAll();
            Application.ResetQuit();
            Debug.quiet = false;
        }
    }
}
