// Stands in for DOTween (DG.Tweening): the manager that advances the running tweens once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Host.Tick += Update;
        }

        internal static void Add(Tween t) { tweens.Add(t); }

        // Drops every tween without callbacks, for a host that starts the game world afresh.
        internal static void Clear()
        {
            Tween[] copy = tweens.ToArray();
            for (int i = 0; i < copy.Length; i++) copy[i].DoKill(false);
            tweens.Clear();
        }

        internal static void Remove(Tween t) { tweens.Remove(t); }

        // Tweens whose target is this object (DOKill).
        internal static int KillByTarget(object target, bool complete)
        {
            int killed = 0;
            Tween[] copy = tweens.ToArray();
            for (int i = 0; i < copy.Length; i++)
            {
                if (!copy[i].active || copy[i].parent != null || !ReferenceEquals(copy[i].target, target)) continue;
                copy[i].Kill(complete);
                killed++;
            }
            return killed;
        }

        // Callbacks may kill or start tweens, so it runs over a copy; new ones start next frame.
        static void Update()
        {
            if (tweens.Count == 0) return;
            Tween[] copy = tweens.ToArray();
            float dt = Time.deltaTime, unscaled = Time.unscaledDeltaTime;
            for (int i = 0; i < copy.Length; i++)
            {
                Tween t = copy[i];
                if (!t.active || t.parent != null) continue;
                try
                {
                    t.Update(t.ignoreTimeScale ? unscaled : dt);
                }
                catch (Exception e)
                {
                    // As DOTween's safe mode: a tween whose setter fails is killed.
                    Debug.LogWarning("DOTween: a tween was killed after an error: " + e.Message);
                    t.DoKill(false);
                }
            }
        }
    }
}
