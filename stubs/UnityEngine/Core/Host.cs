// The engine's side of the stand-in: the frame loop that the host program drives (Host.Step), the
// scene table it hands in, the root objects of the running scene, activation, destruction and the
// lifecycle messages. Unity itself does this; here the example program (or a test) is the host.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// A root object of a scene and the component types it holds.
    public class RootSpec
    {
        public string Name;
        public string Tag;
        public Type[] Components;
        /// Objects under the root that hold components of their own, by their path from the root.
        public List<RootSpec> Children = new List<RootSpec>();
        /// What the scene held beyond the root's components (objects in lists, wired references),
        /// made before the scene's objects wake.
        public Action<GameObject> Setup;
        public RootSpec(string name, params Type[] components) { Name = name; Components = components; }
    }

    /// A scene of the host's table: its name and its root objects.
    public class SceneSpec
    {
        public string Name;
        public List<RootSpec> Roots = new List<RootSpec>();
        public SceneSpec(string name, params RootSpec[] roots) { Name = name; Roots.AddRange(roots); }
    }

    public static class Host
    {
        /// The scenes in build order; the host fills it before LoadFirstScene.
        public static readonly List<SceneSpec> Scenes = new List<SceneSpec>();
        /// Raised once a frame after Update and the coroutines, before LateUpdate.
        public static event Action Tick;
        /// Raised once a fixed step, after the FixedUpdate messages.
        public static event Action FixedTick;
        /// Exceptions thrown by the game's messages and callbacks, as Unity logs them.
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested;

        internal static bool BuildingAsset;
        static readonly List<GameObject> _roots = new List<GameObject>();
        static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        static readonly List<Object> _destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<float, Action>> _scheduled = new List<KeyValuePair<float, Action>>();
        static string _pendingScene;
        static float _fixedAccum;
        internal static int ActiveSceneIndex = -1;
        internal static int _fillDepth;

        public static void LoadFirstScene() { LoadSceneNow(Scenes[0].Name); }

        /// Advances the game by one frame of the given length in seconds.
        public static void Step(float deltaTime)
        {
            Time.BeginFrame(deltaTime);
            _fixedAccum += Time.deltaTime;
            while (_fixedAccum >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                _fixedAccum -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                ForEachBehaviour("FixedUpdate");
                Raise(FixedTick);
                Coroutines.Resume(Coroutines.Phase.Fixed);
            }
            RunScheduled();
            Invokes.Run();
            CallStarts();
            ForEachBehaviour("Update");
            Coroutines.Resume(Coroutines.Phase.Update);
            Raise(Tick);
            ForEachBehaviour("LateUpdate");
            Coroutines.Resume(Coroutines.Phase.EndOfFrame);
            FlushDestroy();
            if (_pendingScene != null)
            {
                var s = _pendingScene;
                _pendingScene = null;
                LoadSceneNow(s);
            }
            Input.EndFrame();
            Time.frameCount++;
        }

        /// Runs frames of the given length until that much unscaled time has passed.
        public static void Run(float seconds, float frame = 1f / 60f)
        {
            for (float t = 0f; t < seconds - 1e-5f && !QuitRequested; t += frame) Step(frame);
        }

        /// Ends the session as the host does when it closes: the active objects get
        /// OnApplicationPause(true), as a phone sends it when the player leaves the app, then the
        /// objects end (OnDisable, OnDestroy, as Unity ends them on quit) and PlayerPrefs are written.
        public static void End()
        {
            // Only OnApplicationPause is sent here, whereas Unity also sends OnApplicationQuit to
            // its objects when quitting.
            foreach (var b in _behaviours.ToArray())
                if (!b._destroyed && b.gameObject.activeInHierarchy) Messages.Send(b, "OnApplicationPause", true);
            foreach (var go in _roots.ToArray()) DestroyNow(go);
            PlayerPrefs.Save();
        }

        /// Clears the whole game world and the engine's state (a fresh start of the program).
        public static void Reset()
        {
            foreach (var go in _roots.ToArray()) DestroyNow(go);
            _roots.Clear();
            _behaviours.Clear();
            _destroyQueue.Clear();
            _scheduled.Clear();
            _pendingScene = null;
            _fixedAccum = 0f;
            ActiveSceneIndex = -1;
            QuitRequested = false;
            Exceptions.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            DG.Tweening.TweenManager.Clear();
            UnityEngine.Purchasing.StoreStandIn.PayNextPurchase = false;
            Resources.ClearCache();
            Input.Clear();
            Time.Reset();
            PlayerPrefs.Reload();
        }

        static void Raise(Action a)
        {
            if (a == null) return;
            foreach (Action h in a.GetInvocationList()) Guard(h);
        }

        /// Runs game code as Unity runs a message: an exception is logged and kept, and play goes on.
        public static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Exceptions.Add(e);
                Debug.LogException(e);
            }
        }

        internal static void Schedule(float at, Action a) { _scheduled.Add(new KeyValuePair<float, Action>(at, a)); }

        static void RunScheduled()
        {
            if (_scheduled.Count == 0) return;
            var due = _scheduled.FindAll(x => x.Key <= Time.time);
            _scheduled.RemoveAll(x => x.Key <= Time.time);
            foreach (var d in due) Guard(d.Value);
        }

        // ---- scenes ----

        internal static void RequestScene(string name) { _pendingScene = name; }

        internal static int SceneIndex(string name)
        {
            for (int i = 0; i < Scenes.Count; i++) if (Scenes[i].Name == name) return i;
            return -1;
        }

        public static void LoadSceneNow(string name)
        {
            int index = SceneIndex(name);
            if (index < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the host's scene table"); return; }
            foreach (var go in _roots.ToArray())
                if (!go._keepOnLoad) DestroyNow(go);
            ActiveSceneIndex = index;
            Time.timeSinceLevelLoadStart = Time.time;
            var made = new List<GameObject>();
            foreach (var root in Scenes[index].Roots)
            {
                var go = new GameObject(root.Name);
                go._activeSelf = false;
                if (root.Tag != null) go.tag = root.Tag;
                foreach (var t in root.Components) go.AddComponent(t);
                foreach (var child in root.Children)
                {
                    var cgo = go.transform.Find(child.Name).gameObject;
                    if (child.Tag != null) cgo.tag = child.Tag;
                    foreach (var t in child.Components) cgo.AddComponent(t);
                }
                if (root.Setup != null) root.Setup(go);
                made.Add(go);
            }
            foreach (var go in made) go.SetActive(true);
            SceneManager.RaiseLoaded(Scenes[index].Name, index);
        }

        // ---- the object tree ----

        internal static void AddRoot(GameObject go) { if (!_roots.Contains(go)) _roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { _roots.Remove(go); }
        internal static int RootIndex(GameObject go) { return _roots.IndexOf(go); }

        internal static void SetRootIndex(GameObject go, int index)
        {
            if (!_roots.Remove(go)) return;
            if (index < 0) index = 0;
            if (index > _roots.Count) index = _roots.Count;
            _roots.Insert(index, go);
        }

        /// The root objects of the running scene, in order.
        public static GameObject[] Roots() { return _roots.ToArray(); }

        internal static void MarkAsset(GameObject go, bool asset)
        {
            foreach (var g in Walk(go, true))
            {
                g._isAsset = asset;
                if (!asset)
                    foreach (var c in g._components)
                        if (c is MonoBehaviour && !_behaviours.Contains((MonoBehaviour)c)) _behaviours.Add((MonoBehaviour)c);
            }
        }

        /// Every game object of the running scene, depth first.
        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (var r in _roots.ToArray())
                foreach (var g in Walk(r, true)) yield return g;
        }

        internal static IEnumerable<GameObject> Walk(GameObject go, bool includeInactive)
        {
            if (go == null) yield break;
            if (!includeInactive && !go.activeInHierarchy) yield break;
            yield return go;
            foreach (var c in go.transform._children.ToArray())
                foreach (var g in Walk(c.gameObject, includeInactive)) yield return g;
        }

        /// The path of names from the root, as `tree` prints and `click` takes it.
        public static string PathOf(GameObject go)
        {
            string path = go.name;
            for (var t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            return path;
        }

        /// Finds an object of the running scene by its path of names from the root.
        public static GameObject FindPath(string path)
        {
            var parts = path.Trim('/').Split('/');
            foreach (var r in _roots.ToArray())
            {
                if (r.name != parts[0]) continue;
                Transform t = r.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                {
                    // "Name#N" is the Nth child of that name, as `tree` shows twins.
                    string part = parts[i];
                    int nth = 1, cut = part.LastIndexOf('#');
                    if (cut > 0 && int.TryParse(part.Substring(cut + 1), out nth)) part = part.Substring(0, cut);
                    else nth = 1;
                    Transform next = null;
                    foreach (var c in t._children) if (c.name == part && --nth == 0) { next = c; break; }
                    t = next;
                }
                if (t != null) return t.gameObject;
            }
            return null;
        }

        internal static GameObject MakePlaceholder(string name, Transform parent)
        {
            var go = new GameObject(name, parent != null && parent.gameObject._isAsset);
            go._isPlaceholder = true;
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        // ---- components ----

        internal static Component AddComponent(GameObject go, Type type, bool fill)
        {
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Exceptions.Add(e);
                Debug.LogException(e);
                c = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            }
            c.name = go.name;
            c.Attach(go);
            go._components.Add(c);
            if (go._prefabJson != null) Resources.ApplyPrefabJson(go._prefabJson, c);
            if (fill) Cloner.FillSerializedReferences(c);
            var mb = c as MonoBehaviour;
            if (mb != null && !go._isAsset) _behaviours.Add(mb);
            if (go.activeInHierarchy && c is Behaviour) Awaken((Behaviour)c);
            return c;
        }

        internal static void Register(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null && !c.gameObject._isAsset && !_behaviours.Contains(mb)) _behaviours.Add(mb);
        }

        static void Awaken(Behaviour b)
        {
            if (!b._awoken)
            {
                b._awoken = true;
                Messages.Call(b, "Awake");
            }
            if (b.m_Enabled && !b._destroyed && b.gameObject.activeInHierarchy) CallEnable(b);
        }

        internal static void CallEnable(Behaviour b)
        {
            if (b._onEnableCalled) return;
            b._onEnableCalled = true;
            Messages.Call(b, "OnEnable");
        }

        internal static void CallDisable(Behaviour b)
        {
            if (!b._onEnableCalled) return;
            b._onEnableCalled = false;
            Messages.Call(b, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (var g in Walk(go, true))
            {
                if (active && !g.activeInHierarchy) continue;
                foreach (var c in g._components.ToArray())
                {
                    var b = c as Behaviour;
                    if (b == null || b._destroyed) continue;
                    if (active) Awaken(b);
                    else
                    {
                        CallDisable(b);
                        if (b is MonoBehaviour) Coroutines.StopAll((MonoBehaviour)b);
                    }
                }
            }
        }

        static void CallStarts()
        {
            foreach (var b in _behaviours.ToArray())
            {
                if (b._started || b._destroyed || !b._awoken || !b.m_Enabled) continue;
                if (!b.gameObject.activeInHierarchy) continue;
                b._started = true;
                Messages.Call(b, "Start");
            }
        }

        static void ForEachBehaviour(string message)
        {
            foreach (var b in _behaviours.ToArray())
            {
                if (b._destroyed || !b._started || !b.m_Enabled) continue;
                if (!b.gameObject.activeInHierarchy) continue;
                Messages.Call(b, message);
            }
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object o) { if (!_destroyQueue.Contains(o)) _destroyQueue.Add(o); }

        static void FlushDestroy()
        {
            while (_destroyQueue.Count > 0)
            {
                var list = _destroyQueue.ToArray();
                _destroyQueue.Clear();
                foreach (var o in list) if (o) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            var go = o as GameObject;
            if (go != null) { DestroyObject(go); return; }
            var c = o as Component;
            if (c != null)
            {
                if (c is Transform) { DestroyObject(c.gameObject); return; }
                DestroyComponent(c);
                c.gameObject._components.Remove(c);
                return;
            }
            o._destroyed = true;
        }

        static void DestroyObject(GameObject go)
        {
            var all = new List<GameObject>(Walk(go, true));
            foreach (var g in all)
                foreach (var c in g._components.ToArray())
                    if (c is Behaviour) CallDisable((Behaviour)c);
            foreach (var g in all)
            {
                foreach (var c in g._components.ToArray())
                    if (!(c is Transform)) DestroyComponent(c);
            }
            foreach (var g in all)
            {
                g._destroyed = true;
                g.transform._destroyed = true;
            }
            var parent = go.transform._parent;
            if (parent != null) parent._children.Remove(go.transform);
            else _roots.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c._destroyed) return;
            var b = c as Behaviour;
            if (b != null)
            {
                CallDisable(b);
                if (b is MonoBehaviour) Coroutines.StopAll((MonoBehaviour)b);
                if (b._awoken) Messages.Call(b, "OnDestroy");
                if (b is MonoBehaviour) _behaviours.Remove((MonoBehaviour)b);
            }
            c._destroyed = true;
        }
    }

    /// Finds and calls a behaviour's messages by name, at any access level, as Unity does.
    internal static class Messages
    {
        static readonly Dictionary<string, MethodInfo> _cache = new Dictionary<string, MethodInfo>();

        public static MethodInfo Find(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            MethodInfo found;
            if (_cache.TryGetValue(key, out found)) return found;
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == args || (args == 1 && n == 0)) { found = m; break; }
                }
                if (found != null) break;
            }
            _cache[key] = found;
            return found;
        }

        public static void Call(Behaviour b, string name)
        {
            var m = Find(b.GetType(), name, 0);
            if (m == null) return;
            Invoke(b, m, null);
        }

        public static bool Send(MonoBehaviour b, string name, object value)
        {
            var m = Find(b.GetType(), name, value == null ? 0 : 1);
            if (m == null && value == null) m = Find(b.GetType(), name, 1);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { value };
            Invoke(b, m, args);
            return true;
        }

        static void Invoke(Behaviour b, MethodInfo m, object[] args)
        {
            object result = null;
            Host.Guard(() => { result = m.Invoke(b, args); });
            var routine = result as System.Collections.IEnumerator;
            if (routine != null && b is MonoBehaviour) Coroutines.Start((MonoBehaviour)b, routine);
        }
    }
}
