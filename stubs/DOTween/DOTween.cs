// Stand-in for DOTween (DG.Tweening): tweens that move a value from its start to its end over the
// duration on the engine stand-in's clock, with the shortcuts and callbacks the scripts call. A tween
// whose target has been destroyed is killed without its callbacks, as DOTween's safe mode does.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset = 0,
        Linear = 1,
        InSine = 2,
        OutSine = 3,
        InOutSine = 4,
        InQuad = 5,
        OutQuad = 6,
        InOutQuad = 7,
        InBack = 26,
        OutBack = 27,
        InOutBack = 28
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onUpdate, onComplete;
        internal bool started;

        public bool active { get; internal set; } = true;

        internal abstract void Start();

        internal abstract void Apply(float t);

        /// <summary>Advances the tween; returns false once it has ended.</summary>
        internal bool Advance(float dt)
        {
            if (target is UnityEngine.Object o && !o) return false;
            if (!started)
            {
                started = true;
                Start();
            }
            elapsed += dt;
            float t = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
            Apply(Evaluate(ease, t));
            onUpdate?.Invoke();
            if (t < 1f) return true;
            onComplete?.Invoke();
            return false;
        }

        static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.InQuad: return t * t;
                // InSine, OutSine, InOutSine, InOutQuad and InOutBack all fall through to the
                // OutQuad curve in this stub, unlike DOTween, which gives each of these eases its
                // own curve.
                default: return -t * (t - 2f);
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    internal sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T endValue;
        T startValue;

        public TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Start()
        {
            startValue = getter();
        }

        internal override void Apply(float t)
        {
            setter(t >= 1f ? endValue : lerp(startValue, endValue, t));
        }
    }

    /// <summary>Runs every tween once a frame, as DOTween's own component does.</summary>
    public sealed class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static DOTweenComponent Instance
        {
            get
            {
                if (!instance)
                {
                    var go = new GameObject("[DOTween]");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<DOTweenComponent>();
                }
                return instance;
            }
        }

        internal static void Add(Tween t)
        {
            tweens.Add(t);
            _ = Instance;
        }

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                bool running;
                try
                {
                    running = t.Advance(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    running = false;
                }
                if (!running) t.active = false;
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static IEnumerator WaitFor(Tween t)
        {
            while (t.active) yield return null;
        }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration)
        {
            return Add(new TweenerCore<long>(getter, setter, endValue, duration, (a, b, t) => (long)Math.Round(a + (b - a) * (double)t)), null);
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Add(new TweenerCore<float>(() => startValue, setter, endValue, duration, Lerp), null);
        }

        internal static Tweener Add(Tweener t, object target)
        {
            t.target = target;
            DOTweenComponent.Add(t);
            return t;
        }

        internal static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<Vector3>(() => target.localScale, v => target.localScale = v, endValue, duration, Vector3.Lerp), target);
        }

        /// <summary>
        /// snapping is ignored in this stub, here and in DOLocalMoveY and DOMoveY, unlike DOTween,
        /// where true rounds each tweened value to a whole number.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new TweenerCore<Vector3>(() => target.localPosition, v => target.localPosition = v, endValue, duration, Vector3.Lerp), target);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new TweenerCore<float>(() => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration, DOTween.Lerp), target);
        }

        /// <summary>Kills the target's tweens; with complete, each jumps to its end and calls OnComplete.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            List<Tween> running = DOTweenComponent.tweens.FindAll(t => t.active && t.target == (object)target);
            foreach (Tween t in running) t.Kill(complete);
            return running.Count;
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new TweenerCore<float>(() => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration, DOTween.Lerp), target);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<float>(() => target.alpha, a => target.alpha = a, endValue, duration, DOTween.Lerp), target);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<float>(() => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration, DOTween.Lerp), target);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<Color>(() => target.color, c => target.color = c, endValue, duration, Color.Lerp), target);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween; with complete, it jumps to its end and calls OnComplete.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (!t.active) return;
            t.active = false;
            if (!complete) return;
            if (!t.started)
            {
                t.started = true;
                t.Start();
            }
            t.Apply(1f);
            t.onComplete?.Invoke();
        }

        /// <summary>A yield instruction that waits until the tween ends or is killed.</summary>
        public static YieldInstruction WaitForCompletion(this Tween t)
        {
            return DOTweenComponent.Instance.StartCoroutine(DOTweenComponent.WaitFor(t));
        }
    }
}
