// Stand-in for UnityEngine's JsonUtility and the field serialization Unity uses for Instantiate: public and
// [SerializeField] fields of the game's types (and every field of the engine's own components), lists, arrays,
// nested [Serializable] types, and object references written as instance ids; an ISerializationCallbackReceiver
// hears before it is written or copied and after it is read or made a copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            FieldSerializer.WriteObject(sb, obj, prettyPrint, 0);
            return sb.ToString();
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            // Unity's FromJson refuses every UnityEngine.Object type, ScriptableObject included.
            // Here a ScriptableObject type is accepted, made through
            // ScriptableObject.CreateInstance and then filled.
            object target = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, target);
            return target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrEmpty(json)) return;
            using (var doc = JsonDocument.Parse(json))
            {
                object boxed = objectToOverwrite;
                FieldSerializer.ReadInto(doc.RootElement, ref boxed);
            }
        }
    }

    internal static class FieldSerializer
    {
        static readonly HashSet<Type> s_engineBookkeeping = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(GameObject), typeof(Transform) };
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] Fields(Type type)
        {
            if (s_fields.TryGetValue(type, out var cached)) return cached;
            var list = new List<FieldInfo>();
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            foreach (var t in chain)
            {
                if (s_engineBookkeeping.Contains(t)) continue;
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly && !engineType) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    bool serialized = engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), true);
                    if (serialized && IsSerializableType(f.FieldType, engineType)) list.Add(f);
                }
            }
            var result = list.ToArray();
            s_fields[type] = result;
            return result;
        }

        static bool IsSerializableType(Type t, bool engineType)
        {
            if (engineType) return true;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElementType(t.GetGenericArguments()[0]);
            if (t.IsInterface || t.IsAbstract || t.IsPointer) return false;
            if (t.Assembly == typeof(Object).Assembly && t.IsValueType) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericTypeDefinition;
        }

        static bool IsElementType(Type t)
        {
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return false;
            return IsSerializableType(t, false);
        }

        // Unity's serializer leaves no serialized field of the game's types null: strings are empty, lists and
        // arrays empty, [Serializable] classes made (to a depth of seven, as Unity stops there).
        internal static void FillDefaults(object target) { FillDefaults(target, 0); }

        static void FillDefaults(object target, int depth)
        {
            if (depth > 7) return;
            foreach (var f in Fields(target.GetType()))
            {
                if (f.DeclaringType.Assembly == typeof(Object).Assembly || f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                object value = null;
                if (t == typeof(string)) value = "";
                else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                else if (!t.IsValueType && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false))
                {
                    value = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                        ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                    FillDefaults(value, depth + 1);
                }
                if (value != null) f.SetValue(target, value);
            }
        }

        // Copying (Instantiate) --------------------------------------------------------------------------------
        // The original is serialized and the copy deserialized, so both hear of it as in Unity.
        internal static void CopySerializedFields(object source, object target, Dictionary<object, object> map)
        {
            (source as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            foreach (var f in Fields(source.GetType())) f.SetValue(target, CopyValue(f.GetValue(source), map));
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object obj) return map.TryGetValue(obj, out var mapped) ? mapped : obj;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            // Engine classes that are not Objects are handed over as the same instance here, so
            // the original and its copy share them. Unity's Instantiate gives the copy its own.
            if (t.Assembly == typeof(Object).Assembly && !t.IsValueType) return value;
            if (!t.IsValueType && !t.IsDefined(typeof(SerializableAttribute), false)) return value;
            object result = t.IsValueType ? value : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            if (t.IsValueType)
            {
                object boxed = result;
                foreach (var f in Fields(t)) f.SetValue(boxed, CopyValue(f.GetValue(value), map));
                return boxed;
            }
            foreach (var f in Fields(t)) f.SetValue(result, CopyValue(f.GetValue(value), map));
            return result;
        }

        // Writing -----------------------------------------------------------------------------------------------
        internal static void WriteObject(StringBuilder sb, object obj, bool pretty, int indent)
        {
            (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            sb.Append('{');
            bool first = true;
            foreach (var f in Fields(obj.GetType()))
            {
                if (!first) sb.Append(',');
                first = false;
                NewLine(sb, pretty, indent + 1);
                sb.Append(JsonSerializer.Serialize(f.Name)).Append(pretty ? ": " : ":");
                WriteValue(sb, f.GetValue(obj), f.FieldType, pretty, indent + 1);
            }
            if (!first) NewLine(sb, pretty, indent);
            sb.Append('}');
        }

        static void NewLine(StringBuilder sb, bool pretty, int indent)
        {
            if (!pretty) return;
            sb.Append('\n').Append(' ', indent * 4);
        }

        static void WriteValue(StringBuilder sb, object value, Type declared, bool pretty, int indent)
        {
            if (typeof(Object).IsAssignableFrom(declared))
            {
                var o = value as Object;
                sb.Append("{\"instanceID\":").Append(o ? o.GetInstanceID() : 0).Append('}');
                return;
            }
            if (value == null)
            {
                if (declared == typeof(string)) sb.Append("\"\"");
                else if (declared.IsArray || typeof(IList).IsAssignableFrom(declared)) sb.Append("[]");
                else if (!declared.IsValueType && !declared.IsAbstract && !declared.IsInterface && declared.GetConstructor(Type.EmptyTypes) != null) WriteObject(sb, Activator.CreateInstance(declared), pretty, indent);
                else sb.Append("null");
                return;
            }
            switch (value)
            {
                case string s: sb.Append(JsonSerializer.Serialize(s)); return;
                case bool b: sb.Append(b ? "true" : "false"); return;
                case float fl: sb.Append(fl.ToString("R", CultureInfo.InvariantCulture)); return;
                case double d: sb.Append(d.ToString("R", CultureInfo.InvariantCulture)); return;
                case char c: sb.Append((int)c); return;
            }
            Type t = value.GetType();
            if (t.IsEnum) { sb.Append(Convert.ToInt64(value, CultureInfo.InvariantCulture)); return; }
            if (t.IsPrimitive || value is decimal) { sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture)); return; }
            if (value is IList list)
            {
                Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                sb.Append('[');
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    NewLine(sb, pretty, indent + 1);
                    WriteValue(sb, list[i], element, pretty, indent + 1);
                }
                if (list.Count > 0) NewLine(sb, pretty, indent);
                sb.Append(']');
                return;
            }
            WriteObject(sb, value, pretty, indent);
        }

        // Reading -----------------------------------------------------------------------------------------------
        internal static void ReadInto(JsonElement element, ref object target)
        {
            if (element.ValueKind != JsonValueKind.Object) return;
            foreach (var f in Fields(target.GetType()))
            {
                if (!element.TryGetProperty(f.Name, out var value)) continue;
                f.SetValue(target, ReadValue(value, f.FieldType, f.GetValue(target)));
            }
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        static object ReadValue(JsonElement e, Type type, object existing)
        {
            // Unity's JsonUtility knows only the instanceID form of an object reference. The
            // resource form below exists only in this stub.
            if (typeof(Object).IsAssignableFrom(type))
            {
                // A data asset names another asset by its Resources path, as {"resource":"Folder/Name"}.
                if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty("resource", out var path))
                    return Resources.Load(path.GetString(), type == typeof(Object) ? typeof(ScriptableObject) : type);
                if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty("instanceID", out var id))
                {
                    var found = Object.FindByInstanceId(id.GetInt32());
                    return type.IsInstanceOfType(found) ? found : null;
                }
                return null;
            }
            if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : (e.ValueKind == JsonValueKind.Null ? null : e.ToString());
            if (type == typeof(bool)) return e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0;
            if (type.IsEnum)
            {
                if (e.ValueKind == JsonValueKind.String) return Enum.Parse(type, e.GetString());
                return Enum.ToObject(type, e.GetInt64());
            }
            if (type == typeof(char)) return (char)e.GetInt32();
            if (type.IsPrimitive || type == typeof(decimal))
            {
                if (e.ValueKind != JsonValueKind.Number) return existing ?? Activator.CreateInstance(type);
                return Convert.ChangeType(e.GetDouble(), type, CultureInfo.InvariantCulture);
            }
            if (type.IsArray)
            {
                if (e.ValueKind != JsonValueKind.Array) return Array.CreateInstance(type.GetElementType(), 0);
                var items = e.EnumerateArray().ToArray();
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(ReadValue(items[i], type.GetElementType(), null), i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                if (e.ValueKind != JsonValueKind.Array) return list;
                Type element = type.GetGenericArguments()[0];
                foreach (var item in e.EnumerateArray()) list.Add(ReadValue(item, element, null));
                return list;
            }
            if (e.ValueKind != JsonValueKind.Object) return existing;
            // Like Unity, a [Serializable] class without a parameterless constructor is made without one.
            object target = existing ?? (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type));
            ReadInto(e, ref target);
            return target;
        }
    }
}
