// Stands in for UnityEngine.Physics2D and RaycastHit2D: no bodies move; the colliders on active
// objects are circles or upright boxes. Each fixed step the pairs where at least one is a trigger
// are tested for overlap and get OnTriggerEnter2D / OnTriggerStay2D / OnTriggerExit2D, and BoxCast
// sweeps a box against them.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }

        public Transform transform { get { return collider != null ? collider.transform : null; } }

        // As in Unity, a hit is true when it found a collider.
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);   // every layer but "Ignore Raycast"

        // A pair of touching colliders, the lower instance id first.
        struct Pair
        {
            public Collider2D a, b;
            public Pair(Collider2D x, Collider2D y)
            {
                if (x.GetInstanceID() < y.GetInstanceID()) { a = x; b = y; } else { a = y; b = x; }
            }
            public long Key { get { return ((long)a.GetInstanceID() << 32) ^ (uint)b.GetInstanceID(); } }
        }

        static Dictionary<long, Pair> _touching = new Dictionary<long, Pair>();
        static bool _hooked;

        static Physics2D() { Hook(); }

        // Subscribes the trigger pass to the core's fixed step once. Collider2D calls it too.
        internal static void Hook()
        {
            if (_hooked) return;
            _hooked = true;
            Host.FixedTick += StepTriggers;
        }

        static void StepTriggers()
        {
            // Colliders on active objects whose component is enabled, as FindObjectsOfType gives.
            Collider2D[] live = Object.FindObjectsOfType<Collider2D>();
            var now = new Dictionary<long, Pair>();
            for (int i = 0; i < live.Length; i++)
            {
                for (int j = i + 1; j < live.Length; j++)
                {
                    Collider2D x = live[i], y = live[j];
                    if (!x.isTrigger && !y.isTrigger) continue;
                    // Colliders of one object, or of an object and its children, are one body.
                    if (x.transform.IsChildOf(y.transform) || y.transform.IsChildOf(x.transform)) continue;
                    if (!Overlap(x, y)) continue;
                    var p = new Pair(x, y);
                    now[p.Key] = p;
                }
            }

            var enter = new List<Pair>();
            var stay = new List<Pair>();
            var exit = new List<Pair>();
            foreach (var kv in now)
            {
                if (_touching.ContainsKey(kv.Key)) stay.Add(kv.Value); else enter.Add(kv.Value);
            }
            foreach (var kv in _touching)
            {
                if (!now.ContainsKey(kv.Key)) exit.Add(kv.Value);
            }
            _touching = now;

            // Messages go out after the pass, as Unity sends them after its step; a receiver that
            // an earlier message destroyed gets nothing.
            foreach (var p in enter) Send(p, "OnTriggerEnter2D", false);
            foreach (var p in stay) Send(p, "OnTriggerStay2D", false);
            foreach (var p in exit) Send(p, "OnTriggerExit2D", true);
        }

        // To each side, the other collider. An exit caused by a side going inactive reaches only
        // the side still active.
        static void Send(Pair p, string message, bool onlyActive)
        {
            SendTo(p.a, p.b, message, onlyActive);
            SendTo(p.b, p.a, message, onlyActive);
        }

        static void SendTo(Collider2D receiver, Collider2D other, string message, bool onlyActive)
        {
            if (ReferenceEquals(receiver, null)) return;
            GameObject go = receiver.gameObject;
            if (go == null) return;
            if (onlyActive && !go.activeInHierarchy) return;
            go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }

        static bool Overlap(Collider2D x, Collider2D y)
        {
            Vector2 cx = x.WorldCenter, cy = y.WorldCenter;
            if (x.IsCircle && y.IsCircle)
            {
                float r = x.WorldRadius + y.WorldRadius;
                return (cx - cy).sqrMagnitude < r * r;
            }
            if (x.IsCircle) return CircleBox(cx, x.WorldRadius, cy, y.WorldHalfExtents);
            if (y.IsCircle) return CircleBox(cy, y.WorldRadius, cx, x.WorldHalfExtents);
            Vector2 ex = x.WorldHalfExtents, ey = y.WorldHalfExtents;
            return Mathf.Abs(cx.x - cy.x) < ex.x + ey.x && Mathf.Abs(cx.y - cy.y) < ex.y + ey.y;
        }

        static bool CircleBox(Vector2 c, float r, Vector2 bc, Vector2 be)
        {
            Vector2 nearest = Clamp(c, bc - be, bc + be);
            return (c - nearest).sqrMagnitude < r * r;
        }

        static Vector2 Clamp(Vector2 v, Vector2 min, Vector2 max)
        {
            return new Vector2(Mathf.Clamp(v.x, min.x, max.x), Mathf.Clamp(v.y, min.y, max.y));
        }

        // Sweeps a box of the given size from origin along direction for up to distance and
        // returns the first collider on layerMask that it touches (triggers included, as Unity's
        // default queriesHitTriggers). A collider the box already overlaps at the start is hit at
        // distance 0. The box is upright; a turned box stands for the upright box that holds it.
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction,
            float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var best = new RaycastHit2D();
            Vector2 d = direction.normalized;
            float a = angle * Mathf.Deg2Rad, cos = Mathf.Abs(Mathf.Cos(a)), sin = Mathf.Abs(Mathf.Sin(a));
            Vector2 h = new Vector2(cos * size.x + sin * size.y, sin * size.x + cos * size.y) * 0.5f;
            float bestT = float.PositiveInfinity;

            foreach (var col in Object.FindObjectsOfType<Collider2D>())
            {
                if ((layerMask & (1 << col.gameObject.layer)) == 0) continue;
                Vector2 c = col.WorldCenter;
                float t;
                if (!Sweep(origin, d, h, col, c, out t) || t > distance || t >= bestT) continue;
                bestT = t;
                Vector2 moved = origin + d * t;
                Vector2 point = col.IsCircle
                    ? Clamp(c, moved - h, moved + h)
                    : Clamp(moved, c - col.WorldHalfExtents, c + col.WorldHalfExtents);
                best.collider = col;
                best.distance = t;
                best.point = point;
            }
            return best;
        }

        // When the box (half size h) moving from o along d first touches the collider: the ray
        // against the shape grown by the box (a rounded box for a circle).
        static bool Sweep(Vector2 o, Vector2 d, Vector2 h, Collider2D col, Vector2 c, out float t)
        {
            if (!col.IsCircle) return RayBox(o, d, c, col.WorldHalfExtents + h, out t);
            float r = col.WorldRadius, ti;
            t = float.PositiveInfinity;
            if (RayBox(o, d, c, new Vector2(h.x + r, h.y), out ti)) t = Mathf.Min(t, ti);
            if (RayBox(o, d, c, new Vector2(h.x, h.y + r), out ti)) t = Mathf.Min(t, ti);
            for (int sx = -1; sx <= 1; sx += 2)
                for (int sy = -1; sy <= 1; sy += 2)
                    if (RayCircle(o, d, c + new Vector2(sx * h.x, sy * h.y), r, out ti)) t = Mathf.Min(t, ti);
            return !float.IsPositiveInfinity(t);
        }

        static bool RayBox(Vector2 o, Vector2 d, Vector2 c, Vector2 e, out float t)
        {
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            t = 0f;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y;
                float lo = (axis == 0 ? c.x - e.x : c.y - e.y), hi = (axis == 0 ? c.x + e.x : c.y + e.y);
                if (Mathf.Abs(da) < 1e-8f)
                {
                    if (oa <= lo || oa >= hi) return false;
                    continue;
                }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                tMin = Mathf.Max(tMin, t1);
                tMax = Mathf.Min(tMax, t2);
            }
            if (tMax <= 0f || tMax < tMin) return false;
            t = Mathf.Max(tMin, 0f);
            return true;
        }

        static bool RayCircle(Vector2 o, Vector2 d, Vector2 c, float r, out float t)
        {
            Vector2 f = o - c;
            float b = Vector2.Dot(f, d), q = f.sqrMagnitude - r * r;
            t = 0f;
            if (q < 0f) return true;
            float disc = b * b - q;
            if (disc < 0f) return false;
            t = -b - Mathf.Sqrt(disc);
            return t >= 0f;
        }
    }
}
