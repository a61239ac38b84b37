// Stand-in for UnityEngine's Debug, Application, Input, Screen, Cursor and Resources: logging to the console,
// saves under SELVENEX_DATA, input set by the player program or a test, data assets read from Resources/*.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static bool isDebugBuild { get; set; } = true;
        public static bool quiet { get; set; }

        // Set while the player is torn down (Engine.Reset), whose teardown order is not the game's.
        internal static bool muted;

        static void Write(LogType type, object message, Object context)
        {
            if (muted) return;
            string text = message == null ? "Null" : message.ToString();
            // The stack-trace argument passed to logMessageReceived is always empty here. Unity
            // supplies a stack trace, at least for errors and exceptions.
            Application.RaiseLog(text, type);
            if (quiet) return;
            string prefix = type == LogType.Log ? "" : "[" + type + "] ";
            Console.WriteLine(prefix + text);
        }

        public static void Log(object message) { Write(LogType.Log, message, null); }
        public static void Log(object message, Object context) { Write(LogType.Log, message, context); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, context); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message, context); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception, null); }
        public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception, context); }
    }

    public enum RuntimePlatform { WindowsPlayer = 2 }

    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        /// <summary>
        /// platform is fixed at WindowsPlayer whatever the host is.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        public static bool isPlaying { get { return true; } }
        public static string version { get; set; } = "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static bool isQuitRequested { get; private set; }

        /// <summary>Where saves go: the folder SELVENEX_DATA names, else SaveData under the working directory.</summary>
        public static string persistentDataPath
        {
            get
            {
                // Unity's persistentDataPath is a per-user folder chosen by company and product
                // name. Here it is SELVENEX_DATA or the working directory, so it changes with
                // either of those.
                string path = Environment.GetEnvironmentVariable("SELVENEX_DATA");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "SaveData");
                return path;
            }
        }

        /// <summary>
        /// This call only sets the flag and raises OnApplicationQuit and quitting, and nothing here
        /// ends the program. A repeated call does nothing. In Unity, Quit shuts the player down.
        /// </summary>
        public static void Quit()
        {
            if (isQuitRequested) return;
            isQuitRequested = true;
            Engine.SendApplicationMessage("OnApplicationQuit", null);
            quitting?.Invoke();
        }

        internal static void ResetQuit() { isQuitRequested = false; }
        internal static void RaiseLog(string message, LogType type) { logMessageReceived?.Invoke(message, "", type); }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
    }

    // Input as the player program or a test sets it. A change takes effect at the start of the next frame;
    // Down holds for that one frame.
    public static class Input
    {
        static readonly Dictionary<string, bool> s_buttons = new Dictionary<string, bool>();
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static Dictionary<string, bool> s_frameButtons = new Dictionary<string, bool>();
        static Dictionary<string, bool> s_previousButtons = new Dictionary<string, bool>();
        static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_frameKeys = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_previousKeys = new HashSet<KeyCode>();
        static Dictionary<string, float> s_frameAxes = new Dictionary<string, float>();
        static string[] s_joysticks = new string[0];

        public static Vector3 mousePosition { get; set; }

        public static void SetButton(string name, bool pressed) { s_buttons[name] = pressed; }
        public static void SetAxis(string name, float value) { s_axes[name] = value; }
        public static void SetKey(KeyCode key, bool pressed) { if (pressed) s_keys.Add(key); else s_keys.Remove(key); }
        public static void SetJoystickNames(params string[] names) { s_joysticks = names ?? new string[0]; }
        /// <summary>Releases every button, key and axis.</summary>
        public static void ReleaseAll() { s_buttons.Clear(); s_axes.Clear(); s_keys.Clear(); }

        internal static void BeginFrame()
        {
            s_previousButtons = s_frameButtons;
            s_frameButtons = new Dictionary<string, bool>(s_buttons);
            s_previousKeys = s_frameKeys;
            s_frameKeys = new HashSet<KeyCode>(s_keys);
            s_frameAxes = new Dictionary<string, float>(s_axes);
        }

        internal static void ResetAll()
        {
            ReleaseAll();
            s_frameButtons.Clear(); s_previousButtons.Clear(); s_frameKeys.Clear(); s_previousKeys.Clear(); s_frameAxes.Clear();
            s_joysticks = new string[0];
            mousePosition = Vector3.zero;
        }

        /// <summary>
        /// A name that was never set, or a null name, reads as not pressed. Unity throws an
        /// ArgumentException for a button or axis that is not defined in the Input Manager.
        /// </summary>
        static bool Get(Dictionary<string, bool> d, string name) { return name != null && d.TryGetValue(name, out bool v) && v; }

        public static bool GetButton(string buttonName) { return Get(s_frameButtons, buttonName); }
        public static bool GetButtonDown(string buttonName) { return Get(s_frameButtons, buttonName) && !Get(s_previousButtons, buttonName); }
        public static float GetAxis(string axisName) { return axisName != null && s_frameAxes.TryGetValue(axisName, out float v) ? v : 0f; }
        /// <summary>
        /// GetAxis and GetAxisRaw both return the value last set, with no smoothing or sensitivity.
        /// In Unity, GetAxis eases toward the input while GetAxisRaw does not.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        public static bool GetKeyDown(KeyCode key) { return s_frameKeys.Contains(key) && !s_previousKeys.Contains(key); }
        public static string[] GetJoystickNames() { return (string[])s_joysticks.Clone(); }
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// refreshRate is always 60, and the resolution is the window size last set rather than the
        /// display's own resolution.
        /// </summary>
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// The new size takes effect at once. Unity applies a resolution change at the end of the
        /// frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    // Data assets live in Resources/<path>.json beside the program, each holding the asset's serialized fields.
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        internal static Object FindLoaded(int id) { return s_loaded.Values.FirstOrDefault(o => o != null && o.GetInstanceID() == id); }
        internal static void ClearCache() { s_loaded.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            if (s_loaded.TryGetValue(key, out var cached) && cached) return cached;
            string file = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar) + ".json");
            if (!File.Exists(file)) return null;
            string json = File.ReadAllText(file);
            bool component = typeof(Component).IsAssignableFrom(systemTypeInstance);
            if (component || systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
            {
                // Asked for by a component's class, a prefab gives its component of that class.
                var prefab = LoadPrefab(json, Path.GetFileNameWithoutExtension(file));
                Object found = component && prefab != null ? prefab.GetComponent(systemTypeInstance) : prefab;
                if (found != null) { s_loaded[key] = found; return found; }
            }
            Type type = ScriptType(json, systemTypeInstance) ?? systemTypeInstance;
            if (type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            var asset = ScriptableObject.CreateInstance(type);
            asset.name = Path.GetFileNameWithoutExtension(file);
            JsonUtility.FromJsonOverwrite(json, asset);
            s_loaded[key] = asset;
            return asset;
        }

        static IEnumerable<Type> Types(System.Reflection.Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        static readonly Dictionary<string, List<Type>> s_typesByName = new Dictionary<string, List<Type>>();

        // The class an asset names, by its name or full name, of the kind asked for; the assemblies are
        // read once a name.
        static Type FindType(string name, Type kind)
        {
            if (!s_typesByName.TryGetValue(name, out var types))
            {
                types = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types).Where(t => t.Name == name || t.FullName == name).ToList();
                s_typesByName[name] = types;
            }
            return types.FirstOrDefault(kind.IsAssignableFrom);
        }

        // A prefab asset lists its components by class, as {"m_Components": ["Animator"]}: it is made under an
        // inactive root, so it stays an asset until the game instantiates it.
        static GameObject LoadPrefab(string json, string name)
        {
            using (var doc = System.Text.Json.JsonDocument.Parse(json))
            {
                if (!doc.RootElement.TryGetProperty("m_Components", out var components)) return null;
                if (!s_prefabRoot) { s_prefabRoot = new GameObject("[Resources]"); s_prefabRoot.SetActive(false); }
                var prefab = new GameObject(name);
                prefab.transform.SetParent(s_prefabRoot.transform, false);
                foreach (var component in components.EnumerateArray())
                {
                    string typeName = component.GetString();
                    Type type = FindType(typeName, typeof(Component));
                    if (type != null) prefab.AddComponent(type);
                }
                return prefab;
            }
        }

        static GameObject s_prefabRoot;

        // An asset of a derived class names it, as Unity's asset files do, in "m_Script": "ClassName".
        static Type ScriptType(string json, Type requested)
        {
            using (var doc = System.Text.Json.JsonDocument.Parse(json))
            {
                if (!doc.RootElement.TryGetProperty("m_Script", out var script)) return null;
                string name = script.GetString();
                return FindType(name, requested);
            }
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar));
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*.json").OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load<T>(path + "/" + Path.GetFileNameWithoutExtension(f))).Where(a => a != null).ToArray();
        }

        /// <summary>
        /// The asset is loaded before this returns, so the request is already done and its
        /// completed event has fired before any caller can subscribe. In Unity the load runs across
        /// frames.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            var request = new ResourceRequest { asset = Load<T>(path) };
            request.Complete();
            return request;
        }

        /// <summary>
        /// Nothing is freed, and the operation is already done. Unity unloads the assets that
        /// nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return AsyncOperation.Done(); }
        /// <summary>
        /// The body is empty, so the asset stays in s_loaded and the next Load returns the same
        /// object. Unity frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }
}
