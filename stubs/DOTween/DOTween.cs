// Stand-in for the DOTween plug-in: tweens of int, Color and local position over frames,
// with eases, ids, kill, update and complete callbacks. The engine stand-in steps them each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public delegate void TweenCallback();

    public enum Ease { OutQuad, InCubic, OutCubic }

    public class Tween
    {
        internal object id, target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onUpdate, onComplete;
        internal bool started, killed;
        internal Action begin;
        internal Action<float> apply;
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored here, whereas DOTween rounds the moved values to whole
        /// numbers when it is true.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            var t = DOTween.To(() => target.localPosition, v => target.localPosition = v, endValue, duration);
            t.target = target;
            return t;
        }
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        private static Tweener Create<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            var t = new Tweener { duration = duration };
            t.begin = () => { T start = getter(); t.apply = k => setter(lerp(start, endValue, k)); };
            tweens.Add(t);
            return t;
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
            => Create(getter, setter, endValue, duration, (a, b, k) => (int)Math.Round(a + (b - a) * (double)k));
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => Create(getter, setter, endValue, duration, (a, b, k) => new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k));
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => Create(getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k);

        /// <summary>Kills the tweens whose id or target is targetOrId; complete runs them to their end first.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (t.killed || !(Equals(t.id, targetOrId) || Equals(t.target, targetOrId))) continue;
                if (complete) Finish(t);
                t.killed = true;
                n++;
            }
            tweens.RemoveAll(t => t.killed);
            return n;
        }

        /// <summary>
        /// Here KillAll returns nothing and simply clears every tween, while DOTween's KillAll
        /// returns how many it killed and can complete them first.
        /// </summary>
        public static void KillAll() => tweens.Clear();

        private static float Eval(Ease ease, float k)
        {
            switch (ease)
            {
                case Ease.InCubic: return k * k * k;
                case Ease.OutCubic: return 1 - (1 - k) * (1 - k) * (1 - k);
                default: return 1 - (1 - k) * (1 - k);
            }
        }

        private static void Finish(Tween t)
        {
            if (!t.started) { t.started = true; t.begin(); }
            t.apply(1);
            t.onUpdate?.Invoke();
            t.killed = true;
            t.onComplete?.Invoke();
        }

        /// <summary>Advances every tween by one frame; a tween reads its start value on its first step.</summary>
        internal static void Step(float deltaTime)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed) continue;
                try
                {
                    if (!t.started) { t.started = true; t.begin(); }
                    t.elapsed += deltaTime;
                    if (t.duration <= 0 || t.elapsed >= t.duration) { Finish(t); continue; }
                    t.apply(Eval(t.ease, t.elapsed / t.duration));
                    t.onUpdate?.Invoke();
                }
                catch (Exception e) { t.killed = true; Debug.LogException(e); }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }
}
