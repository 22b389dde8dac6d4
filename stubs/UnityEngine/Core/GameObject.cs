// Stand-in for UnityEngine.GameObject: a named object holding components in a tree of transforms,
// with active state, tags and component look-up. A placeholder (made up for an unset serialized
// reference, a transform.Find path or a Resources prefab) adds a component that GetComponent asks for.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _keepOnLoad;
        internal bool _isAsset;
        internal bool _isPlaceholder;
        internal string _prefabJson;
        private string _tag = "Untagged";
        private RectTransform _transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _isAsset = Host.BuildingAsset;
            _transform = new RectTransform();
            _transform.Attach(this);
            _components.Add(_transform);
            if (!_isAsset) Host.AddRoot(this);
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            _isAsset = asset;
            _transform = new RectTransform();
            _transform.Attach(this);
            _components.Add(_transform);
            if (!_isAsset) Host.AddRoot(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _activeSelf; } }
        public int layer { get; set; }
        public bool isStatic { get; set; }
        /// <summary>
        /// Always the active scene in this stub, unlike Unity, where an object reports the scene it
        /// actually belongs to.
        /// </summary>
        public Scene scene { get { return SceneManager.GetActiveScene(); } }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || _destroyed) return false;
                var p = _transform.parent;
                if (p == null) return !_isAsset;
                return p.gameObject.activeInHierarchy;
            }
        }

        public string tag
        {
            get { return _tag; }
            // Any string is accepted here, unlike Unity, which throws when the tag is not defined
            // in the project.
            set { _tag = value; }
        }

        public bool CompareTag(string t) { return _tag == t; }

        public void SetActive(bool value)
        {
            if (_activeSelf == value || _destroyed) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            bool now = activeInHierarchy;
            if (was != now) Host.ActivationChanged(this, now);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return _transform;
            return Host.AddComponent(this, type, true);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in _components)
                if (c != null && type.IsInstanceOfType(c)) return c;
            // On a placeholder, this stub adds and returns a component of the missing type, where
            // Unity would return null.
            if (_isPlaceholder && !_destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface)
                return Host.AddComponent(this, type, true);
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (var c in _components)
                if (c != null && c.GetType().Name == type) return c;
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in _components)
                if (c != null && c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (var c in _components)
                if (c != null && type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public Component GetComponentInChildren(Type type)
        {
            foreach (var go in Search(this, false))
                foreach (var c in go._components)
                    if (c != null && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            foreach (var go in Search(this, includeInactive))
                foreach (var c in go._components)
                    if (c != null && c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        /// The object itself whatever its state, then depth first the children that are active
        /// themselves (all of them with includeInactive), as Unity searches (a hidden button's label
        /// is found).
        static IEnumerable<GameObject> Search(GameObject go, bool includeInactive)
        {
            yield return go;
            foreach (var c in go.transform._children.ToArray())
                if (includeInactive || c.gameObject._activeSelf)
                    foreach (var g in Search(c.gameObject, includeInactive)) yield return g;
        }

        public T GetComponentInParent<T>()
        {
            // Components on inactive parents are found here too, unlike Unity, whose
            // GetComponentInParent skips inactive objects by default.
            for (Transform t = _transform; t != null; t = t.parent)
            {
                var c = System.Array.Find(t.gameObject.GetComponents(typeof(T)), x => x != null); // never adds, as in Unity
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

        /// <summary>
        /// includeInactive is ignored, so inactive objects are always included; Unity leaves them
        /// out when it is false.
        /// </summary>
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var list = new List<T>();
            for (Transform t = _transform; t != null; t = t.parent)
                list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in _components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null) continue;
                if (Messages.Send(mb, methodName, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.DontRequireReceiver)
        {
            // The options argument is ignored, so a missing receiver is never reported, unlike
            // Unity with RequireReceiver.
            foreach (var go in Host.Walk(this, false)) go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string name)
        {
            foreach (var go in Host.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (name.Contains("/"))
                {
                    if (Host.PathOf(go).EndsWith(name.TrimStart('/'))) return go;
                }
                else if (go.name == name) return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in Host.SceneObjects())
                if (go.activeInHierarchy && go._tag == tag) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (var go in Host.SceneObjects())
                if (go.activeInHierarchy && go._tag == tag) list.Add(go);
            return list.ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
}
