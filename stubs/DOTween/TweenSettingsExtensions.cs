// Stands in for DOTween (DG.Tweening): the chained settings (SetEase, SetLoops, OnComplete...) and Play.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            // Unlike DOTween, which leaves a killed (inactive) tween unchanged, this stub sets the
            // ease even when t is no longer active; SetTarget and the On... callback setters below
            // do the same.
            if (t != null) t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.started) t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t == null || t.started) return t;
            t.loops = loops == 0 ? 1 : (loops < 0 ? -1 : loops);
            t.loopType = loopType;
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t != null && !t.started) t.relative = isRelative;
            return t;
        }

        // The duration argument becomes units per second (characters per second for DOText).
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
        {
            if (t != null && !t.started && t.parent == null) t.speedBased = isSpeedBased;
            return t;
        }

        // Path tweens turn the target toward the point lookAhead (0..1 of the path) ahead.
        public static T SetLookAt<T>(this T t, float lookAhead) where T : Tween
        {
            PathTweener p = t as PathTweener;
            if (p != null)
            {
                p.options.hasLookAt = true;
                p.options.lookAhead = lookAhead < 0.0001f ? 0.0001f : lookAhead;
            }
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (t != null) t.target = target;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onStart = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onKill = action;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active) t.playing = true;
            return t;
        }
    }
}
