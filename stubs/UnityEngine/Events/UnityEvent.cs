// Stands in for UnityEngine.Events: the UnityAction delegates and UnityEvent with no argument or
// one (the only ones the code uses). Only runtime listeners (AddListener) exist; they live in a
// plain private field, so a clone made by Instantiate starts with none, as in Unity. Invoke calls
// the listeners in the order they were added, over a snapshot, so a listener may add or remove
// listeners meanwhile.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] private List<Delegate> _calls;

        protected void AddCall(Delegate call)
        {
            if (call == null) return;
            if (_calls == null) _calls = new List<Delegate>();
            _calls.Add(call);
        }

        // Removes every registration of the same method on the same target.
        protected void RemoveCall(Delegate call)
        {
            if (_calls == null || call == null) return;
            _calls.RemoveAll(d => d.Equals(call));
        }

        public void RemoveAllListeners()
        {
            if (_calls != null) _calls.Clear();
        }

        protected Delegate[] Snapshot()
        {
            return _calls == null ? new Delegate[0] : _calls.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }
        public void Invoke()
        {
            foreach (Delegate d in Snapshot()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Snapshot()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
