// Unity's serialization rules, shared by Instantiate, the scene's wiring of serialized references,
// and JsonUtility (which hands the work to Newtonsoft.Json): public or [SerializeField] instance
// fields, not [NonSerialized]; [Serializable] classes, lists and arrays; no properties, no
// dictionaries. A field that holds an asset is written in JSON as that asset's Resources path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    internal static class Ser
    {
        static readonly Dictionary<Type, List<FieldInfo>> _fields = new Dictionary<Type, List<FieldInfo>>();

        public static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list;
            if (_fields.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            foreach (var t in chain)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) list.Add(f);
            _fields[type] = list;
            return list;
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral) return false;
            if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            // Also takes private fields marked [JsonProperty], which Unity ignores, so here such a
            // field is copied by Instantiate and written by JsonUtility but in Unity it is not.
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false) && !f.IsDefined(typeof(JsonPropertyAttribute), false)) return false;
            return IsSerializableType(f.FieldType, 0);
        }

        public static bool IsSerializableType(Type t, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && depth == 0 && IsSerializableType(t.GetElementType(), depth + 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return depth == 0 && IsSerializableType(t.GetGenericArguments()[0], depth + 1);
            if (typeof(Delegate).IsAssignableFrom(t) || typeof(IDictionary).IsAssignableFrom(t)) return false;
            if (t.IsInterface || t.IsAbstract || t.IsGenericTypeDefinition) return false;
            if (t.Namespace == "System" || (t.Namespace != null && t.Namespace.StartsWith("System."))) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        public static bool IsPlainSerializableClass(Type t)
        {
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray
                && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                && IsSerializableType(t, 1);
        }

        public static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }
    }

    internal static class Cloner
    {
        public static Object Instantiate(Object original, Transform parent, bool worldSpace, Pose? pose)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject)
            {
                var so = (ScriptableObject)Ser.New(original.GetType());
                CopyFields(original, so, new Dictionary<Object, Object>(), 0);
                so.name = original.name + "(Clone)";
                return so;
            }
            GameObject srcGo = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(srcGo, map);
            root.name = srcGo.name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
                if (!(pair.Key is GameObject)) CopyFields(pair.Key, pair.Value, map, 0);
            if (parent != null) root.transform.SetParent(parent, worldSpace && pose == null);
            if (pose != null)
            {
                root.transform.position = pose.Value.position;
                root.transform.rotation = pose.Value.rotation;
            }
            root._activeSelf = srcGo._activeSelf;
            if (root.activeInHierarchy) Host.ActivationChanged(root, true);
            return original is GameObject ? (Object)root : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false);
            go._activeSelf = false;
            go.tag = src.tag;
            go.layer = src.layer;
            go._isPlaceholder = src._isPlaceholder;
            go._prefabJson = src._prefabJson;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src._components)
            {
                if (c is Transform || c == null) continue;
                var copy = (Component)Ser.New(c.GetType());
                copy.name = go.name;
                copy.Attach(go);
                go._components.Add(copy);
                Host.Register(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform._children)
            {
                var cg = CloneTree(child.gameObject, map);
                cg._activeSelf = child.gameObject._activeSelf;
                Host.RemoveRoot(cg);
                cg.transform._parent = go.transform;
                go.transform._children.Add(cg.transform);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Ser.Fields(src.GetType()))
                f.SetValue(dst, CloneValue(f.GetValue(src), f.FieldType, map, depth));
        }

        static object CloneValue(object v, Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            var o = v as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (ReferenceEquals(o, null) && v is Object) return null;
            var t = v.GetType();
            // Structs come back as they are, so an Object reference held inside a struct still
            // points into the original tree after Instantiate, where Unity would point it at the
            // matching object of the clone.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return v;
            if (t.IsArray)
            {
                var a = (Array)v;
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), t.GetElementType(), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) list.Add(CloneValue(item, t.GetGenericArguments()[0], map, depth + 1));
                return list;
            }
            if (depth > 10) return null;
            var inst = Ser.New(t);
            CopyFields(v, inst, map, depth + 1);
            return inst;
        }

        /// As the scene had it wired: each serialized field of a Component or GameObject type that is
        /// still null gets a child object named after the field, or the component that the object
        /// or a parent already holds; lists and arrays
        /// start empty, strings empty, [Serializable] classes made.
        public static void FillSerializedReferences(Object target)
        {
            if (Host._fillDepth > 8) return;
            Host._fillDepth++;
            try { Fill(target, target as Component, 0); }
            finally { Host._fillDepth--; }
        }

        static void Fill(object target, Component owner, int depth)
        {
            foreach (var f in Ser.Fields(target.GetType()))
            {
                var t = f.FieldType;
                object v = f.GetValue(target);
                if (t == typeof(string)) { if (v == null) f.SetValue(target, ""); continue; }
                if (t.IsArray) { if (v == null) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0)); continue; }
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) { if (v == null) f.SetValue(target, Activator.CreateInstance(t)); continue; }
                if (typeof(Object).IsAssignableFrom(t))
                {
                    if (f.IsDefined(typeof(HideInInspector), false)) continue;   // not wired in a scene: code sets it
                    if (owner == null || (v is Object && (Object)v != null)) continue;
                    var made = Wire(owner, f.Name, t);
                    if (made != null) f.SetValue(target, made);
                    continue;
                }
                if (Ser.IsPlainSerializableClass(t) && depth < 6)
                {
                    if (v == null) { v = Ser.New(t); f.SetValue(target, v); }
                    Fill(v, owner, depth + 1);
                }
            }
        }

        static Object Wire(Component owner, string fieldName, Type t)
        {
            bool isGo = t == typeof(GameObject);
            if (!isGo && (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface)) return null;
            if (!isGo && !typeof(Transform).IsAssignableFrom(t))
            {
                for (var p = owner.transform; p != null; p = p.parent)
                    foreach (var c in p.gameObject._components)
                        if (c != null && !c._destroyed && t.IsInstanceOfType(c)) return c;
            }
            // Unity leaves an unassigned reference null and never makes an object for it; here a
            // child named after the field is made under the owner, so a later null check on that
            // field finds an object.
            GameObject go = Host.MakePlaceholder(fieldName, owner.transform);
            if (isGo) return go;
            if (typeof(Transform).IsAssignableFrom(t)) return go.transform;
            return go.GetComponent(t);
        }
    }

    internal class UnityContractResolver : DefaultContractResolver
    {
        public static readonly UnityContractResolver Instance = new UnityContractResolver();

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            var list = new List<MemberInfo>();
            foreach (var f in Ser.Fields(objectType)) list.Add(f);
            return list;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var p = base.CreateProperty(member, memberSerialization);
            p.Readable = true;
            p.Writable = true;
            var t = ((FieldInfo)member).FieldType;
            if (typeof(Object).IsAssignableFrom(t)) p.Converter = AssetReferenceConverter.Instance;
            else
            {
                Type item = t.IsArray ? t.GetElementType() : (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null);
                if (item != null && typeof(Object).IsAssignableFrom(item)) p.ItemConverter = AssetReferenceConverter.Instance;
            }
            return p;
        }

        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            var c = base.CreateObjectContract(objectType);
            if (c.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
                c.DefaultCreator = () => Ser.New(objectType);
            return c;
        }
    }

    internal class AssetReferenceConverter : JsonConverter
    {
        public static readonly AssetReferenceConverter Instance = new AssetReferenceConverter();
        public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Unity's JsonUtility writes a reference as an object holding the instance ID; here
            // only a string is read back, through Resources.Load, and any other token but null is
            // skipped and gives null.
            if (reader.TokenType == JsonToken.String) return Resources.Load((string)reader.Value, objectType);
            if (reader.TokenType != JsonToken.Null) reader.Skip();
            return null;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var o = value as Object;
            if (o == null) writer.WriteNull(); else writer.WriteValue(o.name);
        }
    }

    public static class JsonUtility
    {
        static JsonSerializerSettings Settings(bool pretty)
        {
            return new JsonSerializerSettings
            {
                ContractResolver = UnityContractResolver.Instance,
                ObjectCreationHandling = ObjectCreationHandling.Replace,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                Formatting = pretty ? Formatting.Indented : Formatting.None,
                MissingMemberHandling = MissingMemberHandling.Ignore
            };
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            // Newtonsoft writes any value, so a top-level array, list or primitive comes out as
            // JSON here, while Unity's JsonUtility supports only a class or struct at the top
            // level.
            return JsonConvert.SerializeObject(obj, Settings(prettyPrint));
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + "'.");
            return JsonConvert.DeserializeObject(json, type, Settings(false));
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            JsonConvert.PopulateObject(json, objectToOverwrite, Settings(false));
        }
    }
}
