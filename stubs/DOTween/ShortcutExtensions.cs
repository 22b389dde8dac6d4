// Stands in for DOTween (DG.Tweening): the DO... shortcuts on engine types that the game calls, and DOKill.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // Transform

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            // The snapping flag here and in the other position, anchor and size shortcuts is
            // ignored, so values are never rounded; DOTween rounds them to whole numbers when it
            // is true.
            return new FloatsTweener(target, () => V3(target.position), v => target.position = V3(v), V3(endValue), duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new FloatsTweener(target, () => new[] { target.position.x },
                v => { Vector3 p = target.position; p.x = v[0]; target.position = p; }, new[] { endValue }, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new FloatsTweener(target, () => new[] { target.position.y },
                v => { Vector3 p = target.position; p.y = v[0]; target.position = p; }, new[] { endValue }, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new FloatsTweener(target, () => new[] { target.localPosition.y },
                v => { Vector3 p = target.localPosition; p.y = v[0]; target.localPosition = p; }, new[] { endValue }, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new FloatsTweener(target, () => V3(target.localScale), v => target.localScale = V3(v), V3(endValue), duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        // Fast takes the short way round on each axis; FastBeyond360 goes to the angles as given; the
        // AxisAdd modes add them.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            FloatsTweener t = new FloatsTweener(target, () => V3(target.eulerAngles), v => target.eulerAngles = V3(v), V3(endValue), duration);
            t.adjustEnd = (start, end) =>
            {
                for (int i = 0; i < 3; i++)
                {
                    if (mode == RotateMode.Fast) end[i] = start[i] + DeltaAngle(start[i], end[i]);
                    else if (mode != RotateMode.FastBeyond360) end[i] += start[i];
                }
                return end;
            };
            return t;
        }

        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // gizmoColor is dropped here; in DOTween it only sets the colour of the path drawn in
            // the editor.
            return new PathTweener(target, false, path, duration, pathType, pathMode, resolution);
        }

        // The game's MoveTest calls it as DOPath's twin; it moves the transform the same way.
        public static Tweener DOPathBody(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return DOPath(target, path, duration, pathType, pathMode, resolution, gizmoColor);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // randomness and snapping are ignored here. DOTween uses randomness to vary the
            // direction of each shake step.
            return new ShakeTweener(target, () => target.localPosition, v => target.localPosition = v, duration,
                new Vector3(strength, strength, 0), vibrato, fadeOut);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10,
            float randomness = 90, bool fadeOut = true)
        {
            // randomness is ignored here too, unlike in DOTween.
            return new ShakeTweener(target, () => target.localEulerAngles, v => target.localEulerAngles = v, duration,
                new Vector3(0, 0, strength), vibrato, fadeOut);
        }

        // Camera

        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3, int vibrato = 10,
            float randomness = 90, bool fadeOut = true)
        {
            Transform t = target.transform;
            // The camera shake also ignores randomness, which DOTween applies.
            return new ShakeTweener(target, () => t.localPosition, v => t.localPosition = v, duration,
                new Vector3(strength, strength, 0), vibrato, fadeOut);
        }

        // RectTransform

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return new FloatsTweener(target, () => new[] { target.anchoredPosition.x },
                v => { Vector2 p = target.anchoredPosition; p.x = v[0]; target.anchoredPosition = p; }, new[] { endValue }, duration);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return new FloatsTweener(target, () => new[] { target.sizeDelta.x, target.sizeDelta.y },
                v => target.sizeDelta = new Vector2(v[0], v[1]), new[] { endValue.x, endValue.y }, duration);
        }

        // UI and rendering

        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true,
            ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            return new TextTweener(target, endValue, duration, richTextEnabled, scrambleMode, scrambleChars);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return new FloatsTweener(target, () => C(target.color), v => target.color = C(v), C(endValue), duration);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return new FloatsTweener(target, () => C(target.color), v => target.color = C(v), C(endValue), duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new FloatsTweener(target, () => new[] { target.color.a },
                v => { Color c = target.color; c.a = v[0]; target.color = c; }, new[] { endValue }, duration);
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return new FloatsTweener(target, () => new[] { target.color.a },
                v => { Color c = target.color; c.a = v[0]; target.color = c; }, new[] { endValue }, duration);
        }

        // Kills the tweens whose target is this component (not those nested in a sequence).
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.KillByTarget(target, complete);
        }

        static float[] V3(Vector3 v) { return new[] { v.x, v.y, v.z }; }
        static Vector3 V3(float[] v) { return new Vector3(v[0], v[1], v[2]); }
        static float[] C(Color c) { return new[] { c.r, c.g, c.b, c.a }; }
        static Color C(float[] v) { return new Color(v[0], v[1], v[2], v[3]); }

        static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360;
            if (d > 180) d -= 360;
            else if (d < -180) d += 360;
            return d;
        }
    }
}
