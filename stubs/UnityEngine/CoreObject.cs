// Stand-in for UnityEngine's Object, Component, Behaviour, MonoBehaviour, ScriptableObject and GameObject:
// the object model the game's code runs on (lifecycle messages, components, activation, cloning, destruction).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        static int s_nextId = 1;
        int m_instanceId = s_nextId++;
        string m_name = "";
        internal bool m_destroyed;

        public virtual string name { get { return m_name; } set { m_name = value ?? ""; } }
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return m_instanceId; }
        public override int GetHashCode() { return m_instanceId; }
        public override bool Equals(object other) { return other is Object o ? this == o : (other == null && m_destroyed); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        internal static Object FindByInstanceId(int id)
        {
            foreach (var go in GameObject.s_all)
            {
                if (go.m_instanceId == id) return go;
                foreach (var c in go.m_components) if (c.m_instanceId == id) return c;
            }
            return Resources.FindLoaded(id);
        }

        // Cloning --------------------------------------------------------------------------------------------
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }
        public static Object Instantiate(Object original) { return Clone(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, position, rotation); }

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                var map = new Dictionary<object, object>();
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                FieldSerializer.CopySerializedFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var objectMap = new Dictionary<object, object>();
            var created = new List<GameObject>();
            GameObject clone = sourceGo.CloneHierarchy(objectMap, created);
            foreach (var pair in objectMap.ToList())
            {
                if (pair.Key is Component src)
                {
                    FieldSerializer.CopySerializedFields(src, pair.Value, objectMap);
                    FieldSerializer.FillDefaults(pair.Value);
                }
            }
            clone.name = sourceGo.name + "(Clone)";
            if (parent != null)
            {
                clone.transform.SetParent(parent, worldStays);
                if (!worldStays)
                {
                    clone.transform.localPosition = sourceGo.transform.localPosition;
                    clone.transform.localRotation = sourceGo.transform.localRotation;
                    clone.transform.localScale = sourceGo.transform.localScale;
                }
            }
            else
            {
                clone.transform.localPosition = sourceGo.transform.position;
                clone.transform.localRotation = sourceGo.transform.rotation;
            }
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            foreach (var go in created) go.m_constructing = false;
            clone.RefreshActivation();
            if (original is GameObject) return clone;
            return (Object)objectMap[original];
        }

        // Destruction ----------------------------------------------------------------------------------------
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.QueueDestroy(obj, t);
        }
        public static void DestroyObject(Object obj) { Destroy(obj); }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// allowDestroyingAssets is ignored here, so loaded assets are destroyed like scene
        /// objects; Unity refuses to destroy an asset unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            obj.DestroyNow();
        }

        internal virtual void DestroyNow() { m_destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            // A target under a parent moves its whole root to the kept scene in this stub. Unity
            // instead only warns and keeps nothing when the object is not a root.
            go.transform.root.gameObject.m_scene = SceneManager.DontDestroyOnLoadHandle;
        }

        // Finding --------------------------------------------------------------------------------------------
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var result = new List<Object>();
            foreach (var go in GameObject.s_all.ToList())
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) result.Add(go);
                foreach (var c in go.m_components)
                {
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) result.Add(c);
                }
            }
            return result.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject?.transform; } }
        public override string name { get { return m_gameObject != null ? m_gameObject.name : base.name; } set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; } }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

        public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }
        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return m_gameObject.GetComponents(type); }
        public void GetComponents<T>(List<T> results) { m_gameObject.GetComponents(results); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return m_gameObject.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { m_gameObject.GetComponentsInChildren(includeInactive, results); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
        public Component GetComponentInParent(Type type) { return m_gameObject.GetComponentInParent(type); }
        public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, null, options); }

        // Lifecycle state that the engine keeps for every component.
        internal bool m_awoken;
        internal bool m_enabledCalled;

        internal virtual bool IsEnabledForMessages { get { return true; } }

        internal void RefreshEnabledState()
        {
            if (m_destroyed || m_gameObject == null || m_gameObject.m_constructing) return;
            bool active = m_gameObject.activeInHierarchy;
            if (active && !m_awoken)
            {
                m_awoken = true;
                Messages.Call(this, "Awake");
                if (m_destroyed) return;
            }
            bool shouldBeEnabled = active && IsEnabledForMessages;
            if (shouldBeEnabled && !m_enabledCalled)
            {
                m_enabledCalled = true;
                Engine.Register(this);
                Messages.Call(this, "OnEnable");
            }
            else if (!shouldBeEnabled && m_enabledCalled)
            {
                m_enabledCalled = false;
                Messages.Call(this, "OnDisable");
                if (!active && this is MonoBehaviour mb) mb.StopAllCoroutines();
            }
        }

        /// <summary>
        /// A Transform passed to Destroy or DestroyImmediate is removed here like any other
        /// component, whereas Unity refuses with an error and leaves the Transform in place.
        /// </summary>
        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            if (m_enabledCalled)
            {
                m_enabledCalled = false;
                Messages.Call(this, "OnDisable");
            }
            if (this is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
            if (m_awoken) Messages.Call(this, "OnDestroy");
            m_destroyed = true;
            m_gameObject?.m_components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                RefreshEnabledState();
            }
        }
        public bool isActiveAndEnabled { get { return !m_destroyed && m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }
        internal override bool IsEnabledForMessages { get { return m_enabled; } }
        // A clone takes its original's state before it wakes, without the enable messages.
        internal void SetEnabledSilently(bool value) { m_enabled = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
        internal readonly List<KeyValuePair<string, float>> m_invokes = new List<KeyValuePair<string, float>>();
        internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!isActiveAndEnabled && !(m_gameObject != null && m_gameObject.activeInHierarchy))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            m_coroutines.Add(coroutine);
            coroutine.Step(Coroutine.Phase.Immediate);
            return coroutine;
        }
        public Coroutine StartCoroutine(string methodName)
        {
            var method = Messages.Find(GetType(), methodName, 0);
            return method == null ? null : StartCoroutine((IEnumerator)method.Invoke(this, null));
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in m_coroutines.ToList()) if (c.Root == routine) c.Stop();
        }
        public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
        public void StopAllCoroutines()
        {
            foreach (var c in m_coroutines.ToList()) c.Stop();
            m_coroutines.Clear();
        }

        public void Invoke(string methodName, float time) { m_invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time)); Engine.Register(this); }
        public void CancelInvoke() { m_invokes.Clear(); }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            FieldSerializer.FillDefaults(so);
            so.Created();
            return so;
        }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        internal void Created()
        {
            Messages.Call(this, "Awake");
            Messages.Call(this, "OnEnable");
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_all = new List<GameObject>();
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_constructing;
        internal int m_scene;
        bool m_activeSelf = true;
        Transform m_transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null, true) { }
        public GameObject(string name, params Type[] components) : this(name, null, true)
        {
            foreach (var type in components) AddComponent(type);
        }
        GameObject(string name, Type transformType, bool live)
        {
            this.name = name;
            m_scene = SceneManager.ActiveHandle;
            m_transform = (Transform)Activator.CreateInstance(transformType ?? typeof(Transform));
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            s_all.Add(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Scene scene { get { return new Scene(transform.root.gameObject.m_scene); } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || !m_activeSelf) return false;
                var parent = m_transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            RefreshActivation();
        }

        internal void RefreshActivation()
        {
            foreach (var c in m_components.ToList()) c.RefreshEnabledState();
            foreach (var child in m_transform.Children.ToList()) child.gameObject.RefreshActivation();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType.IsInstanceOfType(m_transform)) return m_transform;
                // Replace the plain Transform with the requested kind (e.g. RectTransform), keeping its place.
                var replacement = (Transform)Activator.CreateInstance(componentType);
                replacement.m_gameObject = this;
                m_transform.MoveTo(replacement);
                m_components[m_components.IndexOf(m_transform)] = replacement;
                m_transform = replacement;
                return replacement;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && GetComponent(needed) == null) AddComponent(needed);
                }
            }
            var component = (Component)Activator.CreateInstance(componentType);
            component.m_gameObject = this;
            FieldSerializer.FillDefaults(component);
            m_components.Add(component);
            component.RefreshEnabledState();
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_components) if (!c.m_destroyed && c is T t) return t;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return m_components.Where(c => !c.m_destroyed).OfType<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return m_components.Where(c => !c.m_destroyed && type.IsInstanceOfType(c)).ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in m_transform.Children.ToList())
                foreach (var go in child.gameObject.SelfAndDescendants(includeInactive)) yield return go;
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (var go in SelfAndDescendants(includeInactive)) { var c = go.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (var go in SelfAndDescendants(includeInactive)) { var c = go.GetComponent(type); if (c != null) return c; }
            return null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return SelfAndDescendants(includeInactive).SelectMany(go => go.GetComponents<T>()).ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return SelfAndDescendants(includeInactive).SelectMany(go => go.GetComponents(type)).ToArray(); }

        IEnumerable<GameObject> SelfAndAncestors()
        {
            for (var t = m_transform; t != null; t = t.parent) yield return t.gameObject;
        }
        public T GetComponentInParent<T>()
        {
            foreach (var go in SelfAndAncestors()) { if (!go.activeInHierarchy) continue; var c = go.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }
        public Component GetComponentInParent(Type type)
        {
            foreach (var go in SelfAndAncestors()) { if (!go.activeInHierarchy) continue; var c = go.GetComponent(type); if (c != null) return c; }
            return null;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in m_components.ToList())
            {
                if (!(c is MonoBehaviour) || c.m_destroyed) continue;
                received |= Messages.CallWithValue(c, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var root in s_all.ToList())
                {
                    if (root.m_destroyed || root.transform.parent != null || root.name != parts[0]) continue;
                    var found = root.transform.Find(parts[1]);
                    if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                }
                return null;
            }
            return s_all.FirstOrDefault(go => !go.m_destroyed && go.activeInHierarchy && go.name == name);
        }

        internal GameObject CloneHierarchy(Dictionary<object, object> map, List<GameObject> created)
        {
            var clone = new GameObject(name, m_transform.GetType(), true);
            clone.m_constructing = true;
            created.Add(clone);
            clone.m_activeSelf = m_activeSelf;
            clone.tag = tag;
            clone.layer = layer;
            clone.hideFlags = hideFlags;
            map[this] = clone;
            map[m_transform] = clone.m_transform;
            m_transform.CopyLocalTo(clone.m_transform);
            foreach (var c in m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.m_gameObject = clone;
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledSilently(b.enabled);
                clone.m_components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in m_transform.Children)
            {
                var childClone = child.gameObject.CloneHierarchy(map, created);
                childClone.m_transform.SetParent(clone.m_transform, false);
            }
            return clone;
        }

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            foreach (var child in m_transform.Children.ToList()) child.gameObject.DestroyNow();
            foreach (var c in m_components.ToList()) if (!(c is Transform)) c.DestroyNow();
            m_transform.SetParent(null, true);
            m_transform.m_destroyed = true;
            m_destroyed = true;
            s_all.Remove(this);
        }
    }

    // Finds and calls Unity's messages (Awake, Start, Update, ...) by name on public and private methods, as Unity does.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> s_cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (s_cache.TryGetValue(key, out var found)) return found;
            found = null;
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition);
                if (found != null) break;
            }
            s_cache[key] = found;
            return found;
        }

        internal static bool Call(Object target, string name)
        {
            var method = Find(target.GetType(), name, 0);
            if (method == null) return false;
            Invoke(target, method, null);
            return true;
        }

        internal static bool CallWithValue(Object target, string name, object value)
        {
            var method = Find(target.GetType(), name, 1) ?? Find(target.GetType(), name, 0);
            if (method == null) return false;
            Invoke(target, method, method.GetParameters().Length == 1 ? new[] { value } : null);
            return true;
        }

        internal static void Invoke(Object target, MethodInfo method, object[] args)
        {
            try
            {
                object result = method.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb && !mb.m_destroyed) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }
}
