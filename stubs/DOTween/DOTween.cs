// Stand-in for DOTween (not DOTween's code): tweens that the engine's frames advance, with easing and a completion callback.
using System;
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
        Unset,
        Linear,
        OutQuad,
    }

    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool started;

        internal abstract void Apply(float t);
        internal abstract void Begin();

        /// <summary>
        /// Only Linear and OutQuad curves exist here, and every other value, Unset included, falls
        /// to OutQuad, which is also DOTween's default. At t = 0.5 it gives 1 - 0.5 * 0.5 = 0.75.
        /// </summary>
        internal float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    sealed class Tweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly T endValue;
        readonly Func<T, T, float, T> lerp;
        T startValue;

        internal Tweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Begin()
        {
            startValue = getter();
        }

        internal override void Apply(float t)
        {
            setter(lerp(startValue, endValue, t));
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> s_tweens = new List<Tween>();
        static TweenRunner s_runner;

        // 每帧推进的对象，引擎里没有它就新建一个
        sealed class TweenRunner : MonoBehaviour
        {
            /// <summary>
            /// Tweens advance only here, by Time.deltaTime, and leave the list only when they
            /// complete or throw. DOTween's Kill, pause, delay and loops have no counterpart in
            /// this stub.
            /// </summary>
            void Update()
            {
                foreach (Tween tween in s_tweens.ToArray())
                {
                    try
                    {
                        if (!tween.started)
                        {
                            tween.started = true;
                            tween.Begin();
                        }
                        tween.elapsed += Time.deltaTime;
                        float t = tween.duration <= 0f ? 1f : Mathf.Clamp01(tween.elapsed / tween.duration);
                        tween.Apply(tween.Eased(t));
                        if (t >= 1f)
                        {
                            s_tweens.Remove(tween);
                            if (tween.onComplete != null)
                            {
                                tween.onComplete();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // 目标已经不在时停止这个补间
                        s_tweens.Remove(tween);
                        Debug.LogWarning("DOTween: tween stopped: " + e.Message);
                    }
                }
            }
        }

        internal static Tweener Add<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            if (s_runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_runner = go.AddComponent<TweenRunner>();
                s_tweens.Clear();
            }
            Tweener<T> tween = new Tweener<T>(getter, setter, endValue, duration, lerp);
            s_tweens.Add(tween);
            return tween;
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(getter, setter, endValue, duration, Vector3.LerpUnclamped);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.Add(() => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration, Mathf.Lerp);
        }
    }
}
