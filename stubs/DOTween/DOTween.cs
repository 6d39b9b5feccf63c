// Stands in for DOTween (DG.Tweening, Demigiant): tweens that really interpolate, stepped by the
// engine stand-in's frame loop through DOTween.Step. Only the members the game calls.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    /// <summary>
    /// Only four of DOTween's ease types exist in this stub.
    /// </summary>
    public enum Ease { Linear, OutQuad, InBack, OutBack }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return Add(new Tweener(() => getter(), v => setter((float)v), endValue, duration));
        }

        public static Tweener To(Func<int> getter, Action<int> setter, int endValue, float duration)
        {
            return Add(new Tweener(() => getter(), v => setter((int)Math.Round(v)), endValue, duration));
        }

        internal static T Add<T>(T t) where T : Tween { tweens.Add(t); return t; }

        /// Kills every tween whose target is the given object; returns how many.
        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            // Matches tweens only by their target, where DOTween's Kill also matches tweens by
            // their id.
            foreach (Tween t in tweens.ToArray())
                if (!t.killed && Equals(t.target, target)) { t.Kill(complete); n++; }
            return n;
        }

        /// Called once a frame by UnityEngine.Engine.Frame.
        internal static void Step(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed) continue;
                if (t.target is UnityEngine.Object o && o == null) { t.killed = true; continue; }
                t.Advance(dt);
            }
            tweens.RemoveAll(t => t.killed);
        }

        /// Host hook for UnityEngine.Engine.Reset: forgets every tween.
        internal static void Reset() { tweens.Clear(); }
    }

    public abstract class Tween
    {
        public object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool started, killed;
        internal TweenCallback onStart, onUpdate, onComplete;

        /// Sets the value at eased position p (0..1, may overshoot).
        internal abstract void Apply(float p);
        internal virtual void Startup() { }

        internal void Advance(float d)
        {
            if (delay > 0) { delay -= d; if (delay > 0) return; d = -delay; delay = 0; }
            if (!started) { started = true; Startup(); onStart?.Invoke(); }
            elapsed += d;
            bool done = duration <= 0 || elapsed >= duration;
            if (done) elapsed = duration;
            Apply(Eases.Eval(ease, duration <= 0 ? 1 : elapsed / duration));
            onUpdate?.Invoke();
            if (done) { onComplete?.Invoke(); Kill(); }
        }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete)
            {
                if (!started) { started = true; Startup(); }
                Apply(1);
                onComplete?.Invoke();
            }
            killed = true;
        }

        /// <summary>
        /// This stub has no loops, so includeLoops is ignored.
        /// </summary>
        public float ElapsedPercentage(bool includeLoops = true)
        {
            if (duration <= 0) return started ? 1 : 0;
            return elapsed / duration;
        }
    }

    /// A tween of one value from its start (read when the tween starts, after the delay) to an end.
    public class Tweener : Tween
    {
        readonly Func<double> get;
        readonly Action<double> set;
        readonly double end;
        double from;

        internal Tweener(Func<double> getter, Action<double> setter, double endValue, float duration)
        {
            get = getter; set = setter; end = endValue; this.duration = duration;
        }

        internal override void Startup() { from = get(); }
        internal override void Apply(float p) { set(from + (end - from) * p); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T OnStart<T>(this T t, TweenCallback cb) where T : Tween { t.onStart = cb; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback cb) where T : Tween { t.onUpdate = cb; return t; }
        public static T OnComplete<T>(this T t, TweenCallback cb) where T : Tween { t.onComplete = cb; return t; }
    }

    static class Eases
    {
        const float Back = 1.70158f;

        static float InBack(float t) { return t * t * ((Back + 1) * t - Back); }

        public static float Eval(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InBack: return InBack(t);
                case Ease.OutBack: return 1 - InBack(1 - t);
                default: return 1 - (1 - t) * (1 - t); // OutQuad, DOTween's default
            }
        }
    }
}
