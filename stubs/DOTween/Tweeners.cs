// Stands in for DOTween (DG.Tweening): the kinds of tweener behind DOTween.To and the DO... shortcuts.
using System;
using System.Text;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    // A value of 1 to 4 floats (float, Vector2, Vector3, Color) read and written through a getter and setter.
    internal sealed class FloatsTweener : Tweener
    {
        readonly Func<float[]> getter;
        readonly Action<float[]> setter;
        readonly float durationInput;
        float[] endInput, fixedStart, startValue, change;
        internal Func<float[], float[], float[]> adjustEnd;    // DORotate picks the way round here

        internal FloatsTweener(object target, Func<float[]> getter, Action<float[]> setter, float[] end, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            endInput = end;
            this.duration = durationInput = duration;
        }

        internal override void Startup()
        {
            startValue = fixedStart != null ? (float[])fixedStart.Clone() : getter();
            SetChange();
            if (speedBased)
            {
                float d = 0;
                for (int i = 0; i < change.Length; i++) d += change[i] * change[i];
                duration = durationInput > 0 ? (float)Math.Sqrt(d) / durationInput : 0;
            }
        }

        void SetChange()
        {
            int n = startValue.Length;
            float[] end = new float[n];
            for (int i = 0; i < n; i++) end[i] = (i < endInput.Length ? endInput[i] : 0) + (relative ? startValue[i] : 0);
            if (adjustEnd != null) end = adjustEnd(startValue, end);
            change = new float[n];
            for (int i = 0; i < n; i++) change[i] = end[i] - startValue[i];
        }

        internal override void Render(int loop, float pos)
        {
            float e = Eased(loop, pos) + (loopType == LoopType.Incremental ? loop : 0);
            float[] v = new float[startValue.Length];
            for (int i = 0; i < v.Length; i++) v[i] = startValue[i] + change[i] * e;
            setter(v);
        }

        internal override void ChangeValue(object value, bool isStart)
        {
            // This stub takes a float, int, double, Vector2, Vector3 or Color for any tween,
            // padding it with zeros or cutting it to the tween's size, and silently ignores other
            // types; DOTween's ChangeStartValue and ChangeEndValue take only the tween's own value
            // type and log a warning for any other.
            float[] v = ToFloats(value, endInput.Length);
            if (v == null) return;
            if (isStart) fixedStart = v;
            else endInput = v;
            if (!started) return;
            if (isStart) startValue = (float[])v.Clone();
            SetChange();
        }

        static float[] ToFloats(object value, int n)
        {
            float[] f;
            if (value is float) f = new[] { (float)value };
            else if (value is int) f = new[] { (float)(int)value };
            else if (value is double) f = new[] { (float)(double)value };
            else if (value is Vector2) { Vector2 v = (Vector2)value; f = new[] { v.x, v.y }; }
            else if (value is Vector3) { Vector3 v = (Vector3)value; f = new[] { v.x, v.y, v.z }; }
            else if (value is Color) { Color c = (Color)value; f = new[] { c.r, c.g, c.b, c.a }; }
            else return null;
            float[] r = new float[n];
            for (int i = 0; i < n && i < f.Length; i++) r[i] = f[i];
            return r;
        }
    }

    // Moves a transform through its waypoints, starting where the transform is.
    internal sealed class PathTweener : Tweener
    {
        readonly Transform transform;
        readonly bool local;
        readonly PathType type;
        readonly int resolution;
        readonly float durationInput;
        Vector3[] waypoints;
        bool hasFixedStart;
        Vector3 fixedStart;
        internal PathOptions options;
        internal Path path;

        internal PathTweener(Transform transform, bool local, Vector3[] waypoints, float duration, PathType type, PathMode mode, int resolution)
        {
            target = transform;
            this.transform = transform;
            this.local = local;
            this.waypoints = waypoints ?? new Vector3[0];
            this.type = type;
            this.resolution = resolution;
            options.mode = mode;
            this.duration = durationInput = duration;
        }

        internal override void Startup()
        {
            BuildPath();
            if (speedBased) duration = durationInput > 0 ? path.length / durationInput : 0;
        }

        void BuildPath()
        {
            Vector3[] all = new Vector3[waypoints.Length + 1];
            all[0] = hasFixedStart ? fixedStart : (local ? transform.localPosition : transform.position);
            Array.Copy(waypoints, 0, all, 1, waypoints.Length);
            path = new Path(type, all, resolution);
        }

        internal override void Render(int loop, float pos)
        {
            float e = Eased(loop, pos);
            Vector3 p = path.GetPoint(e);
            if (local) transform.localPosition = p;
            else transform.position = p;
            if (options.hasLookAt) LookAhead(e, p);
        }

        // Turns around Z, as in a 2D game: TopDown2D points the Y axis along the path, other modes the X axis.
        void LookAhead(float e, Vector3 p)
        {
            // DOTween's Full3D mode turns the target in three dimensions toward the point ahead;
            // this stub turns it only around Z in every mode but Ignore, and leaves X and Y as
            // they were.
            if (options.mode == PathMode.Ignore) return;
            Vector3 from = p, to;
            if (e + options.lookAhead > 1) { from = path.GetPoint(e - options.lookAhead); to = p; }
            else to = path.GetPoint(e + options.lookAhead);
            Vector3 dir = to - from;
            if (dir.sqrMagnitude < 1e-10f) return;
            float angle = (float)(Math.Atan2(dir.y, dir.x) * 180 / Math.PI);
            if (options.mode == PathMode.TopDown2D) angle -= 90;
            Vector3 eu = transform.eulerAngles;
            transform.eulerAngles = new Vector3(eu.x, eu.y, angle);
        }

        // A Vector3[] end value replaces the waypoints; a start value (a point, or a path's first point)
        // replaces where the path begins.
        internal override void ChangeValue(object value, bool isStart)
        {
            Vector3[] arr = value as Vector3[];
            if (isStart)
            {
                if (value is Vector3) { fixedStart = (Vector3)value; hasFixedStart = true; }
                else if (arr != null && arr.Length > 0) { fixedStart = arr[0]; hasFixedStart = true; }
            }
            else if (arr != null) waypoints = arr;
            if (started) BuildPath();
        }
    }

    // Writes the end text into a Text character by character over the old one (or scrambled characters).
    internal sealed class TextTweener : Tweener
    {
        static readonly System.Random random = new System.Random(7);
        readonly Text text;
        readonly bool richText;
        readonly ScrambleMode scramble;
        readonly string scrambleChars;
        readonly float durationInput;
        string endValue, startValue;

        internal TextTweener(Text text, string endValue, float duration, bool richText, ScrambleMode scramble, string scrambleChars)
        {
            target = text;
            this.text = text;
            this.endValue = endValue ?? "";
            this.richText = richText;
            this.scramble = scramble;
            this.scrambleChars = scrambleChars;
            this.duration = durationInput = duration;
        }

        internal override void Startup()
        {
            startValue = text.text ?? "";
            if (speedBased) duration = durationInput > 0 ? Visible(endValue) / durationInput : 0;
        }

        int Visible(string s)
        {
            int n = 0;
            for (int i = 0; i < s.Length; i++)
            {
                int tag = TagEnd(s, i);
                if (tag > i) i = tag;
                else n++;
            }
            return n;
        }

        // With rich text a whole <tag> is written at once and does not count as a character.
        int TagEnd(string s, int i)
        {
            if (!richText || s[i] != '<') return -1;
            int close = s.IndexOf('>', i);
            return close;
        }

        internal override void Render(int loop, float pos)
        {
            float e = Eased(loop, pos);
            if (e >= 1) { text.text = endValue; return; }
            int total = Visible(endValue);
            int shown = (int)Math.Round(total * e);
            StringBuilder sb = new StringBuilder();
            int count = 0;
            for (int i = 0; i < endValue.Length && count < shown; i++)
            {
                int tag = TagEnd(endValue, i);
                if (tag > i) { sb.Append(endValue, i, tag - i + 1); i = tag; continue; }
                sb.Append(endValue[i]);
                count++;
            }
            if (scramble != ScrambleMode.None)
            {
                string chars = ScrambleChars();
                for (int i = shown; i < total; i++) sb.Append(chars[random.Next(chars.Length)]);
            }
            else if (startValue.Length > sb.Length) sb.Append(startValue, sb.Length, startValue.Length - sb.Length);
            text.text = sb.ToString();
        }

        string ScrambleChars()
        {
            switch (scramble)
            {
                case ScrambleMode.Uppercase: return "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                case ScrambleMode.Lowercase: return "abcdefghijklmnopqrstuvwxyz";
                case ScrambleMode.Numerals: return "0123456789";
                case ScrambleMode.Custom:
                    if (!string.IsNullOrEmpty(scrambleChars)) return scrambleChars;
                    break;
            }
            return "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        }

        internal override void ChangeValue(object value, bool isStart)
        {
            string s = value as string;
            if (s == null) return;
            if (isStart) startValue = s;
            else endValue = s;
        }
    }

    // Shakes a value around where it was: random offsets that shrink (fadeOut) and end back at the start.
    internal sealed class ShakeTweener : Tweener
    {
        static readonly System.Random random = new System.Random(11);
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 strength;
        readonly int vibrato;
        readonly bool fadeOut;
        Vector3 startValue;
        Vector3[] offsets;

        internal ShakeTweener(object target, Func<Vector3> getter, Action<Vector3> setter, float duration, Vector3 strength, int vibrato, bool fadeOut)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.duration = duration;
            this.strength = strength;
            this.vibrato = vibrato;
            this.fadeOut = fadeOut;
        }

        internal override void Startup()
        {
            startValue = getter();
            int count = Math.Max(2, (int)(vibrato * duration));
            offsets = new Vector3[count + 1];
            for (int i = 1; i < count; i++)
            {
                float decay = fadeOut ? 1 - i / (float)count : 1;
                offsets[i] = new Vector3(strength.x * Rand(), strength.y * Rand(), strength.z * Rand()) * decay;
            }
        }

        static float Rand() { return (float)(random.NextDouble() * 2 - 1); }

        internal override void Render(int loop, float pos)
        {
            float f = Eased(loop, pos) * (offsets.Length - 1);
            int i = Math.Min((int)f, offsets.Length - 2);
            setter(startValue + Vector3.LerpUnclamped(offsets[i], offsets[i + 1], f - i));
        }

        internal override void ChangeValue(object value, bool isStart) { }
    }
}
