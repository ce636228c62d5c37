// Stand-in for DOTween (DG.Tweening): the tweens the game starts, really moving, scaling and fading
// their targets frame by frame. Tweens run on scaled time unless SetUpdate(true), loop (Restart or
// Yoyo, -1 for ever), ease, fire OnComplete, can be kept (SetAutoKill(false)) and played forward or
// backwards, and are killed by tween, target or id. Sequences hold intervals and callbacks. A hidden
// "[DOTween]" object kept across scene loads updates them, as DOTween's own component does.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, OutQuad }
    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        internal object target, id;
        internal bool independentUpdate, autoKill = true, killed, backwards, complete, paused;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal float duration, elapsed;
        internal int completedLoops;

        protected Tween() { DOTween.Add(this); }

        internal void Update()
        {
            if (target is UnityEngine.Object o && o == null) { killed = true; return; }
            float dt = independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
            if (paused) return;
            if (backwards)
            {
                elapsed = Math.Max(0, elapsed - dt);
                Apply(duration <= 0 ? 0 : elapsed / duration);
                paused = elapsed == 0;
                return;
            }
            elapsed += dt;
            while (elapsed >= duration)
            {
                completedLoops++;
                if (loops != -1 && completedLoops >= loops)
                {
                    elapsed = duration;
                    Apply(loopType == LoopType.Yoyo && completedLoops % 2 == 0 ? 0 : 1);
                    complete = paused = true;
                    onComplete?.Invoke();
                    if (autoKill) killed = true;
                    return;
                }
                if (duration <= 0) break;
                elapsed -= duration;
            }
            float f = duration <= 0 ? 1 : elapsed / duration;
            Apply(loopType == LoopType.Yoyo && completedLoops % 2 == 1 ? 1 - f : f);
        }

        /// <summary>Sets the target for the given share (0..1) of one loop.</summary>
        internal abstract void Apply(float share);
    }

    public class Tweener : Tween
    {
        readonly Action<float> apply;

        internal Tweener(object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
        }

        internal static Tweener Create<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            bool started = false;
            T start = default;
            Tweener tweener = null;
            tweener = new Tweener(target, duration, share =>
            {
                if (!started) { start = getter(); started = true; }
                float eased = tweener.ease == Ease.Linear ? share : share * (2 - share);
                setter(lerp(start, end, eased));
            });
            return tweener;
        }

        internal override void Apply(float share) => apply(share);
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, TweenCallback callback)> callbacks = new List<(float, TweenCallback)>();
        int fired;

        internal Sequence() { ease = Ease.Linear; }

        internal void AppendInterval(float interval) => duration += interval;
        internal void AppendCallback(TweenCallback callback) => callbacks.Add((duration, callback));

        internal override void Apply(float share)
        {
            while (fired < callbacks.Count && callbacks[fired].at <= share * duration)
                callbacks[fired++].callback();
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static TweenRunner runner;

        internal static void Add(Tween tween)
        {
            if (runner == null)
            {
                tweens.Clear();
                runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
                UnityEngine.Object.DontDestroyOnLoad(runner.gameObject);
            }
            tweens.Add(tween);
        }

        internal static void UpdateAll()
        {
            foreach (Tween t in tweens.ToArray())
                if (!t.killed) t.Update();
            tweens.RemoveAll(t => t.killed);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Tweener.Create(null, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            Tweener.Create(null, getter, setter, endValue, duration, Vector3.LerpUnclamped);

        public static Sequence Sequence() => new Sequence();

        /// <summary>Kills the tween given, or every tween whose target or id it is. Null kills nothing.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in tweens)
                if (!t.killed && targetOrId != null && (ReferenceEquals(t, targetOrId) || ReferenceEquals(t.target, targetOrId) || Equals(t.id, targetOrId)))
                {
                    t.killed = true;
                    count++;
                }
            return count;
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        void Update() => DOTween.UpdateAll();
    }

    public static class TweenSettingsExtensions
    {
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independentUpdate = isIndependentUpdate; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.AppendInterval(interval); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.AppendCallback(callback); return s; }
    }

    /// <summary>Control calls; like DOTween's, they do nothing on a null tween.</summary>
    public static class TweenExtensions
    {
        /// <summary>
        /// Kill(true) here also only marks the tween killed, without the completion DOTween
        /// performs first.
        /// </summary>
        public static void Kill(this Tween t, bool complete = false) { if (t != null) t.killed = true; }
        public static void PlayForward(this Tween t)
        {
            if (t == null || (t.complete && !t.backwards)) return;
            t.backwards = false;
            t.paused = t.complete = false;
        }
        public static void PlayBackwards(this Tween t)
        {
            if (t == null) return;
            t.backwards = true;
            t.paused = t.complete = false;
            t.completedLoops = 0;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            Tweener.Create(t, () => t.position, v => t.position = v, endValue, duration, Vector3.LerpUnclamped);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            Tweener.Create(t, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), endValue, duration, (a, b, f) => a + (b - a) * f);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            Tweener.Create(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, Vector3.LerpUnclamped);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            Tweener.Create(t, () => t.localScale, v => t.localScale = v, endValue, duration, Vector3.LerpUnclamped);

        public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(Vector3.one * endValue, duration);

        public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
            Tweener.Create(g, () => g.color.a, a => g.color = new Color(g.color.r, g.color.g, g.color.b, a), endValue, duration, (a, b, f) => a + (b - a) * f);

        public static Tweener DOColor(this Graphic g, Color endValue, float duration) =>
            Tweener.Create(g, () => g.color, c => g.color = c, endValue, duration, Color.LerpUnclamped);

        public static Tweener DOFade(this AudioSource s, float endValue, float duration) =>
            Tweener.Create(s, () => s.volume, v => s.volume = v, endValue, duration, (a, b, f) => a + (b - a) * f);
    }
}
