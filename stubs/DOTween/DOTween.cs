// Stand-in for DOTween: the static entry point, delegates and enums; keeps the live tweens and advances them with the engine's frames.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T value);

    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
        Flash, InFlash, OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom
    }

    public enum LoopType
    {
        Restart, Yoyo, Incremental
    }

    /// <summary>
    /// Real DOTween also has a Manual update type; this stub has only these three.
    /// </summary>
    public enum UpdateType
    {
        Normal, Late, Fixed
    }

    public static class DOTween
    {
        private static readonly List<Tween> _active = new List<Tween>();

        static DOTween()
        {
            // Tweens advance only when the host raises these Engine events, not from an update
            // component of their own as DOTween's do.
            Engine.Updated += () => Step(UpdateType.Normal, Time.deltaTime);
            Engine.LateUpdated += () => Step(UpdateType.Late, Time.deltaTime);
            Engine.FixedStepped += () => Step(UpdateType.Fixed, Time.fixedDeltaTime);
            Engine.Resetting += () =>
            {
                foreach (Tween tween in _active)
                {
                    tween.Alive = false;
                }
                _active.Clear();
            };
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k, (a, b) => Math.Abs(b - a));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, (a, b, k) => (int)Math.Round(a + (b - a) * (double)k), (a, b) => Math.Abs(b - a));
        }

        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            _active.Add(sequence);
            return sequence;
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween tween in _active.ToArray())
            {
                if (tween.Alive && tween.Matches(targetOrId))
                {
                    tween.KillTween(complete);
                    count++;
                }
            }
            return count;
        }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            foreach (Tween tween in _active)
            {
                if (tween.Alive && tween.Matches(targetOrId) && (!alsoCheckIfIsPlaying || tween.IsPlaying()))
                {
                    return true;
                }
            }
            return false;
        }

        internal static Tweener Make<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, float> distance)
        {
            ValueTweener<T> tweener = new ValueTweener<T>(getter, setter, endValue, duration, lerp, distance);
            _active.Add(tweener);
            return tweener;
        }

        internal static void Remove(Tween tween)
        {
            _active.Remove(tween);
        }

        private static void Step(UpdateType updateType, float deltaTime)
        {
            foreach (Tween tween in _active.ToArray())
            {
                if (!tween.Alive || !tween.Playing || tween.UpdateType != updateType)
                {
                    continue;
                }
                if (tween.Target is UnityEngine.Object unityObject && unityObject == null)
                {
                    tween.KillTween(false);
                    continue;
                }
                try
                {
                    tween.Goto(tween.Elapsed + deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: a tween was killed after an error: " + e);
                    tween.KillTween(false);
                }
            }
        }
    }
}
