// Stands in for DOTween's shortcut extensions (DG.Tweening.ShortcutExtensions and its UI module):
// DOScale, DOLocalMove, DOFade... on Unity objects, each a tween targeting the object it animates.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration, bool snapping = false)
        {
            return V3(t, () => t.localPosition, v => t.localPosition = v, end, duration);
        }

        public static Tweener DOScale(this Transform t, Vector3 end, float duration)
        {
            return V3(t, () => t.localScale, v => t.localScale = v, end, duration);
        }

        public static Tweener DOScale(this Transform t, float end, float duration)
        {
            return t.DOScale(new Vector3(end, end, end), duration);
        }

        /// Shakes localPosition around where it was, `vibrato` jumps over the duration, fading out,
        /// and puts it back at the end.
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 origin = default, offset = default;
            int step = -1;
            var rnd = new System.Random();
            return Make(t, () => origin = t.localPosition, p =>
            {
                if (p >= 1) { t.localPosition = origin; return; }
                int s = (int)(p * vibrato);
                if (s != step)
                {
                    step = s;
                    float k = strength * (fadeOut ? 1 - p : 1);
                    offset = new Vector3((float)rnd.NextDouble() * 2 - 1, (float)rnd.NextDouble() * 2 - 1, 0) * k;
                }
                t.localPosition = origin + offset;
            }, duration).SetEase(Ease.Linear);
        }

        public static Tweener DOFade(this CanvasGroup g, float end, float duration)
        {
            return DOTween.To(() => g.alpha, v => g.alpha = v, end, duration).SetTarget(g);
        }

        public static Tweener DOFade(this Graphic g, float end, float duration)
        {
            return DOTween.To(() => g.color.a, v => { Color c = g.color; c.a = v; g.color = c; }, end, duration).SetTarget(g);
        }

        public static Tweener DOValue(this Slider s, float end, float duration, bool snapping = false)
        {
            return DOTween.To(() => s.value, v => s.value = v, end, duration).SetTarget(s);
        }

        static Tweener V3(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            Vector3 from = default;
            return Make(target, () => from = get(), p => set(from + (end - from) * p), duration);
        }

        /// A tween of p from 0 to 1; `start` reads the start value when the tween starts.
        static Tweener Make(object target, Action start, Action<float> apply, float duration)
        {
            return DOTween.Add(new Tweener(() => { start(); return 0; }, p => apply((float)p), 1, duration)).SetTarget(target);
        }
    }
}
