// Stands in for DOTween (DG.Tweening): Tween, Tweener and Sequence, run on the frame loop by TweenManager.
using System;
using System.Collections.Generic;
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;                 // -1: forever
        internal LoopType loopType = LoopType.Restart;
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        internal object target;
        internal bool speedBased, relative, ignoreTimeScale;
        internal bool autoKill = true;
        internal Sequence parent;
        internal float sequencedStart;          // where it sits in its parent's timeline
        internal TweenCallback onStart, onComplete, onKill;

        internal bool active = true;            // false once killed
        internal bool playing = true;
        internal bool started;                  // start values taken
        internal bool complete;
        bool onStartFired;
        float elapsedDelay;
        int loopIndex;                          // loop being played
        float position;                         // time inside that loop, 0..duration
        internal bool callbacks = true;         // false while a Complete without callbacks runs

        protected Tween() { TweenManager.Add(this); }

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }
        internal float FullPosition { get { return loopIndex * duration + position; } }

        // Takes the start values; a speed-based tween works out its duration here.
        internal virtual void Startup() { }
        // Sets the animated values for a time inside a loop.
        internal abstract void Render(int loop, float pos);
        // Called as a new loop begins.
        internal virtual void BeginLoop(int loop) { }

        internal virtual bool TargetDestroyed()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        // The eased 0..1 progress of a loop; Yoyo plays odd loops backwards.
        internal float Eased(int loop, float pos)
        {
            bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
            if (duration <= 0) return back ? 0 : 1;
            float t = pos / duration;
            return EaseCalc.Evaluate(ease, back ? 1 - t : t);
        }

        internal void Update(float dt)
        {
            if (!playing || complete) return;
            if (TargetDestroyed()) { DoKill(false); return; }
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
            }
            Goto(FullPosition + dt, true);
        }

        internal void ForceStartup()
        {
            if (started) return;
            started = true;
            Startup();
        }

        // Moves to a time on the whole timeline (all loops), firing callbacks on the way forward.
        internal void Goto(float to, bool withCallbacks)
        {
            bool saved = callbacks;
            callbacks = withCallbacks;
            try { DoGoto(to); }
            finally { callbacks = saved; }
        }

        void DoGoto(float to)
        {
            ForceStartup();
            float from = FullPosition;
            if (to > FullDuration) to = FullDuration;
            if (to < 0) to = 0;
            if (complete && to >= from) return;
            if (to < from)
            {
                // Backwards: only a parent sequence or a rewind does this; no callbacks.
                complete = false;
                loopIndex = duration > 0 ? (int)(to / duration) : 0;
                if (loops > 0 && loopIndex >= loops) loopIndex = loops - 1;
                position = to - loopIndex * duration;
                Render(loopIndex, position);
                return;
            }
            if (!onStartFired && callbacks)
            {
                onStartFired = true;
                Fire(onStart);
                if (!active) return;
            }
            if (duration <= 0)
            {
                Render(Math.Max(loops, 1) - 1, 0);
                Finish();
                return;
            }
            float remaining = to - from;
            for (int guard = 0; ; guard++)
            {
                float left = duration - position;
                if (remaining < left || guard > 10000)
                {
                    position += Math.Min(remaining, left);
                    Render(loopIndex, position);
                    return;
                }
                remaining -= left;
                position = duration;
                Render(loopIndex, duration);
                if (loops >= 0 && loopIndex + 1 >= loops)
                {
                    Finish();
                    return;
                }
                loopIndex++;
                position = 0;
                BeginLoop(loopIndex);
            }
        }

        void Finish()
        {
            complete = true;
            Fire(onComplete);
            if (autoKill && parent == null && active) DoKill(true);
        }

        internal void Fire(TweenCallback callback)
        {
            if (callback == null || !callbacks) return;
            SafeCall(callback);
        }

        // As DOTween's safe mode: an error inside a tween callback is logged as a warning, and the
        // tween goes on.
        static void SafeCall(TweenCallback callback)
        {
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: an error inside a tween callback was taken care of: " + e.Message);
            }
        }

        internal void DoKill(bool withCallbacks)
        {
            if (!active) return;
            active = false;
            playing = false;
            TweenManager.Remove(this);
            KillChildren();
            if (withCallbacks && onKill != null) SafeCall(onKill);
        }

        internal virtual void KillChildren() { }

        // Back to the start values; with pause, it waits for Play/Restart.
        internal void DoRewind(bool includeDelay, bool pause)
        {
            if (started && FullPosition > 0) Goto(0, false);
            complete = false;
            loopIndex = 0;
            position = 0;
            elapsedDelay = includeDelay ? 0 : delay;
            playing = !pause;
        }

        public void Kill(bool complete = false)
        {
            if (!active || parent != null) return;
            if (complete)
            {
                Complete(true);
                if (!active) return;
            }
            DoKill(true);
        }

        public void Complete(bool withCallbacks = false)
        {
            if (!active || parent != null || loops < 0 || complete) return;
            elapsedDelay = delay;
            Goto(FullDuration, withCallbacks);
        }

        public void ForceInit()
        {
            if (active) ForceStartup();
        }

        public Vector3 PathGetPoint(float pathPercentage)
        {
            Path path = GetPath();
            return path == null ? Vector3.zero : path.GetPoint(pathPercentage);
        }

        public float PathLength()
        {
            Path path = GetPath();
            return path == null ? -1 : path.length;
        }

        Path GetPath()
        {
            PathTweener p = this as PathTweener;
            if (p == null) return null;
            // The path is built here if the tween has not started yet, so PathGetPoint and
            // PathLength give real values before the first frame. DOTween gives Vector3.zero or -1
            // until the path is initialized or ForceInit is called.
            ForceStartup();
            return p.path;
        }
    }

    public abstract class Tweener : Tween
    {
        internal abstract void ChangeValue(object value, bool isStart);

        public Tweener ChangeStartValue(object newStartValue, float newDuration = -1)
        {
            if (!active) return this;
            ChangeValue(newStartValue, true);
            return Changed(newDuration);
        }

        public Tweener ChangeEndValue(object newEndValue, float newDuration = -1, bool snapStartValue = false)
        {
            if (!active) return this;
            // snapStartValue is ignored in this stub. In DOTween, true makes the target's current
            // value the new start value.
            ChangeValue(newEndValue, false);
            return Changed(newDuration);
        }

        Tweener Changed(float newDuration)
        {
            if (newDuration > 0) duration = newDuration;
            DoRewind(false, !playing);
            return this;
        }

        public void Restart(bool includeDelay = true)
        {
            if (active) DoRewind(includeDelay, false);
        }

        public void Rewind(bool includeDelay = true)
        {
            if (active) DoRewind(includeDelay, true);
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> children = new List<Tween>();
        float timeline;                         // last time rendered on the sequence's own timeline

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t)
        {
            if (t == null || !t.active || t.parent != null || t == this) return this;
            TweenManager.Remove(t);
            t.parent = this;
            // A nested tween's delay becomes a gap before it; endless loops become one.
            t.sequencedStart = duration + t.delay;
            t.delay = 0;
            if (t.loops < 0) t.loops = 1;
            t.speedBased = false;
            t.autoKill = false;
            children.Add(t);
            duration = Math.Max(duration, t.sequencedStart + t.FullDuration);
            return this;
        }

        internal override void Render(int loop, float pos)
        {
            Sweep(duration > 0 ? Eased(loop, pos) * duration : 0);
        }

        internal override void BeginLoop(int loop)
        {
            if (loopType != LoopType.Yoyo) Sweep(0);
        }

        // Moves the nested tweens that lie between the last rendered time and this one, in the
        // direction of travel, so later ones overwrite earlier ones.
        void Sweep(float to)
        {
            float from = timeline;
            timeline = to;
            if (to >= from)
            {
                for (int i = 0; i < children.Count; i++)
                {
                    Tween c = children[i];
                    float start = c.sequencedStart;
                    if (start > to || start + c.FullDuration < from || !c.active) continue;
                    c.Goto(Math.Min(to - start, c.FullDuration), callbacks);
                    if (!active) return;
                }
            }
            else
            {
                for (int i = children.Count - 1; i >= 0; i--)
                {
                    Tween c = children[i];
                    float start = c.sequencedStart;
                    if (!c.started || start > from || start + c.FullDuration < to || !c.active) continue;
                    c.Goto(Math.Max(to - start, 0), false);
                }
            }
        }

        internal override bool TargetDestroyed()
        {
            if (base.TargetDestroyed()) return true;
            for (int i = 0; i < children.Count; i++)
                if (children[i].TargetDestroyed()) return true;
            return false;
        }

        internal override void KillChildren()
        {
            for (int i = 0; i < children.Count; i++)
            {
                children[i].parent = null;
                children[i].DoKill(true);
            }
        }
    }
}
