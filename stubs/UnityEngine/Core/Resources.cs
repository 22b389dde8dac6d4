// Stand-in for UnityEngine.Resources: Load and LoadAll read Resources/<path>.json beside the
// program. A ScriptableObject is filled from its file; a prefab (a GameObject or a Component) is a
// placeholder asset whose components take the file's values; art (Sprite, Texture, AudioClip,
// Material...) is a blank placeholder named after its path. Null where there is no file.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        public static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        internal static void ClearCache() { _cache.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string key = type.FullName + "|" + path;
            Object cached;
            if (_cache.TryGetValue(key, out cached) && cached) return cached;
            var made = Make(path, type);
            if (made != null) _cache[key] = made;
            return made;
        }

        static bool IsArt(Type type)
        {
            return !typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type)
                && !typeof(ScriptableObject).IsAssignableFrom(type) && !typeof(TextAsset).IsAssignableFrom(type)
                && type != typeof(Object) && !type.IsAbstract;
        }

        static string FileOf(string path) { return Path.Combine(Root, path.Replace('\\', '/') + ".json"); }

        static Object Make(string path, Type type)
        {
            string file = FileOf(path);
            string shortName = Path.GetFileName(path);
            if (IsArt(type))
            {
                var art = (Object)Activator.CreateInstance(type, true);
                art.name = shortName;
                return art;
            }
            if (!File.Exists(file)) return null;
            string json = File.ReadAllText(file);
            if (typeof(TextAsset).IsAssignableFrom(type)) return new TextAsset(json) { name = shortName };
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var so = (ScriptableObject)Activator.CreateInstance(type, true);
                so.name = shortName;
                JsonUtility.FromJsonOverwrite(json, so);
                Cloner.FillSerializedReferences(so);
                return so;
            }
            if (type == typeof(Object) || typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(shortName, true);
                go._isPlaceholder = true;
                go._prefabJson = json;
                AddNamedComponents(go, json);
                if (typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
                return go;
            }
            return null;
        }

        /// The components that a prefab's file names by their class are on the prefab from the start,
        /// as a Unity prefab carries them (a class the code only knows by its base class, a collider);
        /// a "tag" string is the prefab's tag, a "children" list names its child objects in order.
        static void AddNamedComponents(GameObject go, string json)
        {
            JObject obj;
            try { obj = JObject.Parse(json); } catch (Exception) { return; }
            foreach (var p in obj.Properties())
            {
                if (p.Name == "tag" && p.Value.Type == JTokenType.String) { go.tag = (string)p.Value; continue; }
                if (p.Name == "children" && p.Value is JArray) { foreach (var c in p.Value) go.transform.Find((string)c); continue; }
                if (!(p.Value is JObject)) continue;
                foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type t = a.GetType(p.Name) ?? a.GetType("UnityEngine." + p.Name);
                    if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract) continue;
                    go.GetComponent(t);
                    break;
                }
            }
        }

        /// A prefab's file holds the values of its component; where it holds an object under the
        /// component's class name, that object is the component's.
        internal static void ApplyPrefabJson(string json, Component c)
        {
            if (c is Transform) return;
            try
            {
                var obj = JObject.Parse(json);
                JToken own;
                if (obj.TryGetValue(c.GetType().Name, out own) && own is JObject) json = own.ToString();
                JsonUtility.FromJsonOverwrite(json, c);
            }
            catch (Exception e) { Debug.LogError("Prefab " + c.gameObject.name + ": " + e.Message); }
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var all = LoadAll(path, typeof(T));
            var result = new T[all.Length];
            for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
            return result;
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        public static Object[] LoadAll(string path, Type type)
        {
            var list = new List<Object>();
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return list.ToArray();
            var files = new List<string>(Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            foreach (var f in files)
            {
                string rel = Path.GetRelativePath(Root, f).Replace('\\', '/');
                rel = rel.Substring(0, rel.Length - ".json".Length);
                var o = Load(rel, type);
                if (o != null) list.Add(o);
            }
            return list.ToArray();
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            var r = new ResourceRequest { asset = Load(path, typeof(T)) };
            r.Finish();
            return r;
        }

        public static void UnloadAsset(Object asset) { }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
