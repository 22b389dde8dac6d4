// Stands in for DOTween (DG.Tweening.Plugins.Core.PathCore.Path): the waypoints of a path tween, its
// segment lengths and points by percentage of its length (linear or Catmull-Rom).
using System;
using UnityEngine;

namespace DG.Tweening.Plugins.Core.PathCore
{
    [Serializable]
    public class Path
    {
        public PathType type;
        public Vector3[] wps = new Vector3[0];
        // wpLengths[i] is the length of the segment that ends at wps[i]; wpLengths[0] is 0.
        public float[] wpLengths = new float[0];
        public float length;
        int resolution = 10;
        float[][] samples;                      // Catmull-Rom: length along each segment at each step

        Path() { }

        internal Path(PathType type, Vector3[] wps, int resolution)
        {
            this.type = type;
            this.wps = wps;
            this.resolution = resolution < 1 ? 1 : resolution;
            wpLengths = new float[wps.Length];
            samples = new float[wps.Length][];
            length = 0;
            for (int i = 1; i < wps.Length; i++)
            {
                if (type == PathType.Linear) wpLengths[i] = Vector3.Distance(wps[i - 1], wps[i]);
                else
                {
                    // Enough steps per segment for its length to be measured closely.
                    int steps = this.resolution * 4;
                    float[] table = new float[steps + 1];
                    Vector3 prev = wps[i - 1];
                    for (int s = 1; s <= steps; s++)
                    {
                        Vector3 p = SegmentPoint(i, s / (float)steps);
                        table[s] = table[s - 1] + Vector3.Distance(prev, p);
                        prev = p;
                    }
                    samples[i] = table;
                    wpLengths[i] = table[steps];
                }
                length += wpLengths[i];
            }
        }

        // The point at this fraction (0..1) of the path's length.
        public Vector3 GetPoint(float perc)
        {
            if (wps.Length == 0) return Vector3.zero;
            if (wps.Length == 1 || length <= 0) return perc >= 1 ? wps[wps.Length - 1] : wps[0];
            if (perc <= 0) return wps[0];
            if (perc >= 1) return wps[wps.Length - 1];
            float d = perc * length;
            for (int i = 1; i < wps.Length; i++)
            {
                if (d > wpLengths[i] && i < wps.Length - 1) { d -= wpLengths[i]; continue; }
                if (wpLengths[i] <= 0) return wps[i];
                if (type == PathType.Linear) return Vector3.LerpUnclamped(wps[i - 1], wps[i], d / wpLengths[i]);
                float[] table = samples[i];
                int steps = table.Length - 1;
                for (int s = 1; s <= steps; s++)
                {
                    if (d > table[s] && s < steps) continue;
                    float span = table[s] - table[s - 1];
                    float f = span > 0 ? (d - table[s - 1]) / span : 0;
                    return SegmentPoint(i, (s - 1 + Math.Min(1, Math.Max(0, f))) / steps);
                }
            }
            return wps[wps.Length - 1];
        }

        // Catmull-Rom between wps[i - 1] and wps[i]; the end points stand in for missing neighbours.
        Vector3 SegmentPoint(int i, float t)
        {
            Vector3 p0 = wps[Math.Max(i - 2, 0)], p1 = wps[i - 1], p2 = wps[i], p3 = wps[Math.Min(i + 1, wps.Length - 1)];
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * ((2 * p1) + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * t2 + (3 * p1 - p0 - 3 * p2 + p3) * t3);
        }
    }
}
