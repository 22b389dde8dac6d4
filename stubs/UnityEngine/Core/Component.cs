// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the engine calls the
// messages (Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy...)
// found by reflection at any access level, and runs the coroutines on the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Component forwards name, tag, lookups and messages to the GameObject it was attached to.
    /// Behaviour calls Host.CallEnable or Host.CallDisable when enabled changes on an active,
    /// undestroyed object. MonoBehaviour hands coroutines to Coroutines and delayed calls to
    /// Invokes. Invokes keeps one static list: Run walks a snapshot, kills entries whose owner
    /// equals null, moves repeating ones on by their rate, sends the method by name, then removes
    /// dead entries, so a call added during Run waits for a later Run. A repeating call skips
    /// sending while its owner is not active and enabled. Cancel only marks entries dead.
    /// </summary>
    public class Component : Object
    {
        internal GameObject _gameObject;

        internal virtual void Attach(GameObject go) { _gameObject = go; }

        public override string name
        {
            get { return _gameObject == null ? base.name : _gameObject.name; }
            set { if (_gameObject == null) base.name = value; else _gameObject.name = value; }
        }

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject == null ? null : _gameObject.transform; } }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        public bool CompareTag(string t) { return _gameObject.CompareTag(t); }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return _gameObject.GetComponent(type); }
        public bool TryGetComponent<T>(out T component) { return _gameObject.TryGetComponent(out component); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return _gameObject.GetComponents(type); }
        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return _gameObject.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>() { return _gameObject.GetComponentsInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return _gameObject.GetComponentsInParent<T>(includeInactive); }
        public void SendMessage(string methodName) { _gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { _gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { _gameObject.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.DontRequireReceiver) { _gameObject.BroadcastMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        internal bool _awoken;
        internal bool _started;
        internal bool _onEnableCalled;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (_gameObject != null && _gameObject.activeInHierarchy && !_destroyed)
                {
                    if (value) Host.CallEnable(this);
                    else Host.CallDisable(this);
                }
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && _gameObject != null && _gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout { get; set; }

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Messages.Find(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started"); return null; }
            var routine = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
            var c = Coroutines.Start(this, routine);
            if (c != null) c.MethodName = methodName;
            return c;
        }

        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, routine); }
        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine); }
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, methodName); }
        public void StopAllCoroutines() { Coroutines.StopAll(this); }

        public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Invokes.Cancel(this, null); }
        public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }
        public bool IsInvoking() { return Invokes.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Invokes.IsInvoking(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }

    // Invoke / InvokeRepeating: scheduled calls on scaled time, run before Update.
    internal static class Invokes
    {
        class Entry { public MonoBehaviour Owner; public string Method; public float At; public float Repeat; public bool Dead; }
        static readonly List<Entry> _entries = new List<Entry>();

        public static void Add(MonoBehaviour owner, string method, float delay, float repeat)
        {
            _entries.Add(new Entry { Owner = owner, Method = method, At = Time.time + delay, Repeat = repeat });
        }

        public static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (var e in _entries)
                if (ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method)) e.Dead = true;
        }

        public static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (var e in _entries)
                if (!e.Dead && ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method)) return true;
            return false;
        }

        public static void Run()
        {
            foreach (var e in _entries.ToArray())
            {
                if (e.Dead) continue;
                if (e.Owner == null) { e.Dead = true; continue; }
                if (Time.time < e.At) continue;
                if (e.Repeat > 0f) e.At += e.Repeat; else e.Dead = true;
                if (e.Owner.isActiveAndEnabled || e.Repeat <= 0f) Messages.Send(e.Owner, e.Method, null);
            }
            _entries.RemoveAll(x => x.Dead);
        }

        public static void Clear() { _entries.Clear(); }
    }
}
