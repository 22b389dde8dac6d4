// Stand-in for Unity's coroutines and yield instructions: nested IEnumerators, null (next frame),
// WaitForSeconds (scaled time), WaitForSecondsRealtime, WaitUntil, WaitWhile, WaitForEndOfFrame,
// WaitForFixedUpdate, another Coroutine, and AsyncOperation, resumed on the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each coroutine is a stack of enumerators: Advance steps the top one, pops finished ones,
    /// pushes a yielded IEnumerator, and stops at the first yield that must wait, recording a
    /// resume time, a phase or a blocker. Start advances at once, so code before the first yield
    /// runs inside StartCoroutine. Resume is called per phase on a snapshot of the running list. It
    /// skips routines that are done, in another phase, advanced this frame during Update, not yet
    /// due, or still blocked, and advances the rest. An exception from MoveNext is logged and added
    /// to Host.Exceptions, and it ends only that coroutine.
    /// </summary>
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float _until = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (_until < 0f) _until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < _until) return true;
                _until = -1f;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;
        public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting { get { return !_predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;
        public WaitWhile(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting { get { return _predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Reports only 0 or 1, unlike Unity, which reports partial progress while a load runs.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation { get; set; }
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Finish() { isDone = true; if (completed != null) completed(this); }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Root;
        internal string MethodName;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal bool Done;
        // What the routine waits on now.
        internal Coroutines.Phase WaitPhase = Coroutines.Phase.Update;
        internal float ResumeAt = -1f;
        internal bool RealTime;
        internal Func<bool> Blocker;
        internal int StartedFrame;
    }

    internal static class Coroutines
    {
        public enum Phase { Update, Fixed, EndOfFrame }
        static readonly List<Coroutine> _running = new List<Coroutine>();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { Owner = owner, Root = routine, StartedFrame = Time.frameCount };
            c.Stack.Push(routine);
            _running.Add(c);
            Advance(c);
            return c;
        }

        public static void Stop(MonoBehaviour owner, Coroutine c)
        {
            if (c == null) return;
            c.Done = true;
            _running.Remove(c);
        }

        public static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in _running.ToArray())
                if (ReferenceEquals(c.Owner, owner) && ReferenceEquals(c.Root, routine)) Stop(owner, c);
        }

        public static void Stop(MonoBehaviour owner, string method)
        {
            foreach (var c in _running.ToArray())
                if (ReferenceEquals(c.Owner, owner) && c.MethodName == method) Stop(owner, c);
        }

        public static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in _running.ToArray())
                if (ReferenceEquals(c.Owner, owner)) Stop(owner, c);
        }

        public static void Clear() { _running.Clear(); }

        public static void Resume(Phase phase)
        {
            foreach (var c in _running.ToArray())
            {
                if (c.Done || c.WaitPhase != phase) continue;
                if (c.Owner == null) { Stop(null, c); continue; }
                // A routine that yielded null this very frame waits for the next one.
                if (phase == Phase.Update && c.StartedFrame == Time.frameCount) continue;
                if (c.ResumeAt >= 0f)
                {
                    float now = c.RealTime ? Time.realtimeSinceStartup : Time.time;
                    if (now < c.ResumeAt) continue;
                }
                if (c.Blocker != null)
                {
                    bool wait = true;
                    Host.Guard(() => { wait = c.Blocker(); });
                    if (wait) continue;
                }
                Advance(c);
            }
        }

        static void Advance(Coroutine c)
        {
            c.ResumeAt = -1f;
            c.Blocker = null;
            c.WaitPhase = Phase.Update;
            c.StartedFrame = Time.frameCount;
            while (!c.Done)
            {
                if (c.Stack.Count == 0) { Finish(c); return; }
                var top = c.Stack.Peek();
                bool moved = false;
                Exception error = null;
                try { moved = top.MoveNext(); }
                catch (Exception e) { error = e; }
                if (error != null)
                {
                    Host.Exceptions.Add(error);
                    Debug.LogException(error);
                    Finish(c);
                    return;
                }
                if (c.Done) return;
                if (!moved) { c.Stack.Pop(); continue; }
                object y = top.Current;
                if (y == null) return;
                if (y is WaitForSeconds)
                {
                    c.ResumeAt = Time.time + ((WaitForSeconds)y).Seconds;
                    return;
                }
                if (y is WaitForEndOfFrame) { c.WaitPhase = Phase.EndOfFrame; return; }
                if (y is WaitForFixedUpdate) { c.WaitPhase = Phase.Fixed; return; }
                if (y is Coroutine)
                {
                    var other = (Coroutine)y;
                    c.Blocker = () => !other.Done;
                    if (other.Done) continue;
                    return;
                }
                if (y is AsyncOperation)
                {
                    var op = (AsyncOperation)y;
                    if (op.isDone) continue;
                    c.Blocker = () => !op.isDone;
                    return;
                }
                if (y is CustomYieldInstruction)
                {
                    var ci = (CustomYieldInstruction)y;
                    if (!ci.keepWaiting) continue;
                    c.Blocker = () => ci.keepWaiting;
                    return;
                }
                if (y is IEnumerator) { c.Stack.Push((IEnumerator)y); continue; }
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.Done = true;
            _running.Remove(c);
        }
    }
}
