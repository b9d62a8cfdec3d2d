// Stand-in for DOTween (DG.Tweening, DG.Tweening.Core, DG.Tweening.Plugins.Options): the tweens the
// game starts (Transform.DOScale, Graphic.DOFade, CanvasGroup.DOFade), their ease, delay, auto-kill,
// OnComplete and OnKill, and DOKill by target. Tweens run on the engine's player loop: a hidden
// runner object, made on the first tween, advances them in its Update by Time.deltaTime.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { OutQuad, OutElastic }

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed, delay;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, started, completed, killed;
        internal TweenCallback onComplete, onKill;

        internal abstract void Start();
        internal abstract void Apply(float eased);

        /// <summary>Advances the tween; true once it is done and can leave the runner.</summary>
        internal bool Advance(float dt)
        {
            if (delay > 0f) { delay -= dt; return false; }
            if (!started) { started = true; Start(); }
            elapsed = Math.Min(elapsed + dt, duration);
            Apply(Evaluate(ease, duration <= 0 ? 1f : elapsed / duration));
            if (elapsed < duration) return false;
            completed = true;
            onComplete?.Invoke();
            if (autoKill) Kill();
            return autoKill;
        }

        /// <summary>Stops the tween where it is (or at its end, with complete) and calls OnKill.</summary>
        internal void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete && !completed)
            {
                if (!started) { started = true; Start(); }
                elapsed = duration;
                Apply(1f);
                completed = true;
                onComplete?.Invoke();
            }
            killed = true;
            TweenRunner.tweens.Remove(this);
            onKill?.Invoke();
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutElastic:
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    const float period = 0.3f;
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - period / 4) * (2 * Math.PI) / period) + 1);
                default:
                    return -t * (t - 2f);
            }
        }
    }

    public abstract class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenRunner.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration,
                () => target.localScale, v => target.localScale = v, endValue, (a, b, t) => a + (b - a) * t));
        }

        /// <summary>Fades the graphic's alpha only; its colour channels are left as they are.</summary>
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            return TweenRunner.Add(new TweenerCore<Color, Color, ColorOptions>(target, duration,
                () => target.color, c => { var now = target.color; now.a = c.a; target.color = now; },
                new Color(0, 0, 0, endValue), (a, b, t) => new Color(a.r, a.g, a.b, a.a + (b.a - a.a) * t)));
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return TweenRunner.Add(new TweenerCore<float, float, FloatOptions>(target, duration,
                () => target.alpha, a => target.alpha = a, endValue, (a, b, t) => a + (b - a) * t));
        }

        /// <summary>Kills every tween on the target (completing them first with complete); returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            var found = TweenRunner.tweens.Where(t => ReferenceEquals(t.target, target)).ToList();
            foreach (var t in found) t.Kill(complete);
            return found.Count;
        }
    }

    /// <summary>The hidden object that advances every tween once a frame.</summary>
    internal class TweenRunner : MonoBehaviour
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static TweenRunner runner;

        internal static T Add<T>(T tween) where T : Tween
        {
            if (!runner)
            {
                tweens.Clear();
                runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
                DontDestroyOnLoad(runner.gameObject);
            }
            tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (var t in tweens.ToList())
            {
                if (t.killed || t.completed) continue;
                if (t.target is UnityEngine.Object o && !o) { tweens.Remove(t); continue; }
                if (t.Advance(Time.deltaTime)) tweens.Remove(t);
            }
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>A tween of a value read and written through a getter and a setter, from its value at start to the end value.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        readonly Func<T1> getter;
        readonly Action<T1> setter;
        readonly T2 endValue;
        readonly Func<T1, T2, float, T1> lerp;
        T1 startValue;

        internal TweenerCore(object target, float duration, Func<T1> getter, Action<T1> setter, T2 endValue, Func<T1, T2, float, T1> lerp)
        {
            this.target = target;
            this.duration = duration;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.lerp = lerp;
        }

        internal override void Start() { startValue = getter(); }
        internal override void Apply(float eased) { setter(lerp(startValue, endValue, eased)); }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }
    public struct ColorOptions { }
    public struct FloatOptions { }
}
