// Stands in for DOTween (DG.Tweening): DOTween.To / Sequence, DOVirtual and the ease formulas.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class DOTween
    {
        // A float tween driven only by the setter (a "virtual" tween).
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float current = startValue;
            FloatsTweener t = new FloatsTweener(null, () => new[] { current },
                v => { current = v[0]; setter(v[0]); }, new[] { endValue }, duration);
            return t;
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    public static class DOVirtual
    {
        // An empty tween whose delay is the wait; ignoreTimeScale uses unscaled time, as DOTween's default.
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Sequence s = new Sequence();
            s.delay = delay;
            s.ignoreTimeScale = ignoreTimeScale;
            s.onComplete = callback;
            return s;
        }
    }

    internal static class EaseCalc
    {
        const float C1 = 1.70158f;
        const float C2 = C1 * 1.525f;
        const float HalfPi = (float)Math.PI / 2;

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0) return 0;
            if (t >= 1) return 1;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - MathF.Cos(t * HalfPi);
                case Ease.OutSine: return MathF.Sin(t * HalfPi);
                case Ease.InOutSine: return -(MathF.Cos(MathF.PI * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - Pow(1 - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * Pow(1 - t, 3);
                case Ease.InQuart: return Pow(t, 4);
                case Ease.OutQuart: return 1 - Pow(1 - t, 4);
                case Ease.InOutQuart: return t < 0.5f ? 8 * Pow(t, 4) : 1 - 8 * Pow(1 - t, 4);
                case Ease.InBack: return (C1 + 1) * t * t * t - C1 * t * t;
                case Ease.OutBack: return 1 + (C1 + 1) * Pow(t - 1, 3) + C1 * Pow(t - 1, 2);
                case Ease.InOutBack:
                    return t < 0.5f
                        ? (Pow(2 * t, 2) * ((C2 + 1) * 2 * t - C2)) / 2
                        : (Pow(2 * t - 2, 2) * ((C2 + 1) * (t * 2 - 2) + C2) + 2) / 2;
                case Ease.InBounce: return 1 - OutBounce(1 - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.Unset:
                // Any other ease falls back to OutQuad in this stub, whereas DOTween computes each
                // of its eases with its own curve.
                default: return 1 - (1 - t) * (1 - t);   // DOTween's default ease, OutQuad
            }
        }

        static float Pow(float v, int p)
        {
            float r = 1;
            for (int i = 0; i < p; i++) r *= v;
            return r;
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
