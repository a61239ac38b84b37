// Stand-in for UnityEngine.SceneManagement and AsyncOperation: named, empty scenes loaded and unloaded
// (single or additive) over the frame loop, with the events the game listens to. There are no scene files:
// a scene holds what the player program or the game's code puts into it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        bool m_done;
        public bool isDone { get { return m_done; } }
        /// <summary>
        /// progress is a fixed value and never counts up: 0.5 while a pending operation may
        /// activate and 0.9 while it is held. Unity reports the load's real progress, which stops
        /// at 0.9 while activation is held.
        /// </summary>
        public float progress { get { return m_done ? 1f : (allowSceneActivation ? 0.5f : 0.9f); } }
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// priority is stored but nothing reads it, so pending operations finish in the order they
        /// were started. Unity uses priority to order queued asynchronous operations.
        /// </summary>
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            if (m_done) return;
            m_done = true;
            completed?.Invoke(this);
        }

        internal static AsyncOperation Done()
        {
            var op = new AsyncOperation();
            op.m_done = true;
            return op;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }

        public int handle { get { return m_Handle; } }
        public string name { get { return SceneManager.Data(m_Handle)?.Name; } }
        /// <summary>
        /// The path is always built from the name under Assets/Scenes, even for a scene added at
        /// runtime. Unity returns the scene's real asset path.
        /// </summary>
        public string path { get { return name == null ? null : "Assets/Scenes/" + name + ".unity"; } }
        public bool isLoaded { get { return SceneManager.Data(m_Handle)?.Loaded ?? false; } }
        public bool IsValid() { return SceneManager.Data(m_Handle) != null; }
        public GameObject[] GetRootGameObjects()
        {
            int h = m_Handle;
            return GameObject.s_all.Where(go => !go.m_destroyed && go.transform.parent == null && go.m_scene == h).ToArray();
        }
        public override bool Equals(object obj) { return obj is Scene s && s.m_Handle == m_Handle; }
        public override int GetHashCode() { return m_Handle; }
        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
    }

    public static class SceneManager
    {
        internal class SceneData
        {
            public int Handle;
            public string Name;
            public bool Loaded;
        }

        const string FirstSceneName = "Main";
        static readonly List<SceneData> s_scenes = new List<SceneData>();
        static readonly List<KeyValuePair<AsyncOperation, Action>> s_pending = new List<KeyValuePair<AsyncOperation, Action>>();
        static int s_nextHandle = 1;
        static int s_active;
        static int s_dontDestroy;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        static SceneManager() { ResetAll(); }

        internal static void ResetAll()
        {
            s_scenes.Clear();
            s_pending.Clear();
            s_nextHandle = 1;
            s_active = Add(FirstSceneName).Handle;
            s_dontDestroy = -1;
        }

        static SceneData Add(string name)
        {
            var data = new SceneData { Handle = s_nextHandle++, Name = name, Loaded = true };
            s_scenes.Add(data);
            return data;
        }

        internal static SceneData Data(int handle)
        {
            if (handle == s_dontDestroy) return new SceneData { Handle = handle, Name = "DontDestroyOnLoad", Loaded = true };
            return s_scenes.FirstOrDefault(s => s.Handle == handle);
        }
        internal static int ActiveHandle { get { return s_active; } }
        internal static int DontDestroyOnLoadHandle { get { EnsureDontDestroyScene(); return s_dontDestroy; } }

        public static int sceneCount { get { return s_scenes.Count; } }
        public static Scene GetActiveScene() { return new Scene(s_active); }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            s_active = scene.handle;
            return true;
        }
        public static Scene GetSceneByName(string name)
        {
            var data = s_scenes.FirstOrDefault(s => s.Name == name);
            return new Scene(data?.Handle ?? 0);
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { DoLoad(sceneName, mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// Any name gives a new, empty scene, because there are no scene files to check. Unity logs
        /// an error and returns null for a scene that is not in the build.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            // As in Unity, the loading scene is in the list at once (not loaded until it activates).
            var data = Add(sceneName);
            data.Loaded = false;
            s_pending.Add(new KeyValuePair<AsyncOperation, Action>(op, () => DoLoad(sceneName, mode, data)));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.IsValid()) return null;
            var op = new AsyncOperation();
            int handle = scene.handle;
            s_pending.Add(new KeyValuePair<AsyncOperation, Action>(op, () => DoUnload(handle)));
            return op;
        }

        // Called once a frame by the loop: finishes the operations started in an earlier frame.
        internal static void Tick()
        {
            foreach (var pending in s_pending.ToArray())
            {
                if (!pending.Key.allowSceneActivation) continue;
                s_pending.Remove(pending);
                pending.Value();
                pending.Key.Complete();
            }
        }

        static void DoLoad(string sceneName, LoadSceneMode mode, SceneData data = null)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var s in s_scenes.ToArray()) if (s != data) DoUnload(s.Handle);
            }
            if (data == null) data = Add(sceneName);
            else if (!s_scenes.Contains(data)) s_scenes.Add(data);
            data.Loaded = true;
            if (mode == LoadSceneMode.Single || s_scenes.Count == 1) s_active = data.Handle;
            sceneLoaded?.Invoke(new Scene(data.Handle), mode);
        }

        static void DoUnload(int handle)
        {
            var data = s_scenes.FirstOrDefault(s => s.Handle == handle);
            if (data == null) return;
            var scene = new Scene(handle);
            foreach (var root in scene.GetRootGameObjects()) root.DestroyNow();
            data.Loaded = false;
            s_scenes.Remove(data);
            if (s_active == handle && s_scenes.Count > 0) s_active = s_scenes[0].Handle;
            sceneUnloaded?.Invoke(scene);
        }

        internal static void EnsureDontDestroyScene()
        {
            if (s_dontDestroy == -1) s_dontDestroy = s_nextHandle++;
        }
    }
}
