// Stand-in for DOTween: tweens, value tweeners and sequences that move through delay, eased loops and completion.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object Target;
        internal object Id;
        internal float Delay;
        internal int Loops = 1;
        internal LoopType LoopType;
        internal Ease Ease = Ease.OutQuad;
        internal bool SpeedBased;
        internal UpdateType UpdateType;
        internal TweenCallback StartAction, UpdateAction, CompleteAction;
        internal bool Alive = true;
        internal bool Playing = true;
        internal bool Started;
        internal bool Completed;
        internal bool Nested;
        internal float Elapsed;

        internal Tween()
        {
        }

        /// <summary>Length after the delay: all loops (infinite for endless loops).</summary>
        internal abstract float Length { get; }

        internal bool Matches(object targetOrId)
        {
            return targetOrId != null && (ReferenceEquals(Target, targetOrId) || Equals(Id, targetOrId));
        }

        internal virtual void Startup()
        {
        }

        /// <summary>Shows the state at <paramref name="t"/> seconds after the delay.</summary>
        internal abstract void Render(float t);

        /// <summary>Moves to <paramref name="time"/> seconds after the tween began (delay included).</summary>
        internal void Goto(float time)
        {
            Elapsed = time;
            if (!Started)
            {
                if (time < Delay)
                {
                    return;
                }
                Started = true;
                Startup();
                Fire(StartAction);
                if (!Alive)
                {
                    return;
                }
            }
            float length = Length;
            float t = time - Delay;
            bool done = t >= length;
            Render(done ? length : t);
            Fire(UpdateAction);
            if (done && Alive && !Completed)
            {
                Completed = true;
                Playing = false;
                Fire(CompleteAction);
                if (!Nested)
                {
                    KillTween(false);
                }
            }
        }

        internal void KillTween(bool complete)
        {
            if (!Alive)
            {
                return;
            }
            if (complete && !Completed && Loops >= 0)
            {
                Goto(float.PositiveInfinity);
            }
            Alive = false;
            Playing = false;
            DOTween.Remove(this);
            (this as Sequence)?.KillNested();
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: an error in a tween callback: " + e);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal float Duration;

        internal override float Length
        {
            get { return Loops < 0 ? float.PositiveInfinity : Duration * Math.Max(Loops, 1); }
        }

        internal override void Render(float t)
        {
            int loop = Math.Max(Loops, 1) - 1;
            float fraction = 1f;
            if (Duration > 0f && t < Length)
            {
                loop = (int)Math.Floor(t / Duration);
                fraction = (t - loop * Duration) / Duration;
            }
            if (LoopType == LoopType.Yoyo && loop % 2 == 1)
            {
                fraction = 1f - fraction;
            }
            Apply(loop, Eases.Evaluate(Ease, fraction));
        }

        internal abstract void Apply(int loop, float eased);
    }

    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> _getter;
        private readonly DOSetter<T> _setter;
        private readonly Func<T, T, float, T> _lerp;
        private readonly Func<T, T, float> _distance;
        private readonly T _end;
        private T _start;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T end, float duration,
            Func<T, T, float, T> lerp, Func<T, T, float> distance)
        {
            _getter = getter;
            _setter = setter;
            _end = end;
            Duration = duration;
            _lerp = lerp;
            _distance = distance;
        }

        internal override void Startup()
        {
            _start = _getter();
            if (SpeedBased && Duration != 0f)
            {
                Duration = _distance(_start, _end) / Math.Abs(Duration);
            }
        }

        internal override void Apply(int loop, float eased)
        {
            _setter(_lerp(_start, _end, LoopType == LoopType.Incremental ? loop + eased : eased));
        }
    }

    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            internal Tween Tween;
            internal TweenCallback Callback;
            internal float Interval;
            internal float Position;
            internal bool Fired;
        }

        private readonly List<Item> _items = new List<Item>();

        internal Sequence()
        {
        }

        /// <summary>
        /// A sequence's Length only sums its items and is never multiplied by Loops, and its Render
        /// never applies Ease, so a sequence plays its items once on linear time; DOTween applies
        /// both loops and ease to a sequence's whole timeline.
        /// </summary>
        internal override float Length
        {
            get
            {
                float length = 0f;
                foreach (Item item in _items)
                {
                    length += item.Tween != null ? item.Tween.Delay + item.Tween.Length : item.Interval;
                }
                return length;
            }
        }

        internal void Add(Tween tween, TweenCallback callback, float interval)
        {
            if (tween != null)
            {
                tween.Nested = true;
                DOTween.Remove(tween);
            }
            _items.Add(new Item { Tween = tween, Callback = callback, Interval = interval });
        }

        /// <summary>
        /// Items are laid strictly end to end, each starting where the previous one's delay plus
        /// length ends; DOTween sequences can also overlap items through Join and Insert, which
        /// this layout cannot express.
        /// </summary>
        internal override void Startup()
        {
            float position = 0f;
            foreach (Item item in _items)
            {
                item.Position = position;
                position += item.Tween != null ? item.Tween.Delay + item.Tween.Length : item.Interval;
            }
        }

        internal override void Render(float t)
        {
            foreach (Item item in _items)
            {
                if (t < item.Position || !Alive)
                {
                    return;
                }
                if (item.Callback != null && !item.Fired)
                {
                    item.Fired = true;
                    Fire(item.Callback);
                }
                else if (item.Tween != null && item.Tween.Alive && !item.Tween.Completed)
                {
                    item.Tween.Goto(t - item.Position);
                }
            }
        }

        internal void KillNested()
        {
            foreach (Item item in _items)
            {
                if (item.Tween != null)
                {
                    item.Tween.Alive = false;
                    item.Tween.Playing = false;
                }
            }
        }
    }

    internal static class Eases
    {
        /// <summary>
        /// The Back overshoot is fixed at DOTween's default value; DOTween also lets a tween set
        /// its own overshoot, which this stub never reads.
        /// </summary>
        private const float Back = 1.70158f;

        internal static float Evaluate(Ease ease, float x)
        {
            if (ease == Ease.Unset)
            {
                ease = Ease.OutQuad;
            }
            if (ease < Ease.InSine || ease > Ease.InOutBounce)
            {
                return x;
            }
            int family = ((int)ease - (int)Ease.InSine) / 3;
            switch (((int)ease - (int)Ease.InSine) % 3)
            {
                case 0:
                    return In(family, x);
                case 1:
                    return 1f - In(family, 1f - x);
                default:
                    return x < 0.5f ? In(family, 2f * x) / 2f : 1f - In(family, 2f - 2f * x) / 2f;
            }
        }

        /// <summary>The "In" curve of a family: Sine, Quad, Cubic, Quart, Quint, Expo, Circ, Elastic, Back, Bounce.</summary>
        private static float In(int family, float x)
        {
            switch (family)
            {
                case 0:
                    return 1f - (float)Math.Cos(x * Math.PI / 2);
                case 1:
                case 2:
                case 3:
                case 4:
                    return (float)Math.Pow(x, family + 1);
                case 5:
                    return x <= 0f ? 0f : (float)Math.Pow(2, 10 * x - 10);
                case 6:
                    return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - x * x));
                case 7:
                    return x <= 0f || x >= 1f ? x : -(float)(Math.Pow(2, 10 * x - 10) * Math.Sin((10 * x - 10.75) * 2 * Math.PI / 3));
                case 8:
                    return x * x * ((Back + 1f) * x - Back);
                default:
                    return 1f - OutBounce(1f - x);
            }
        }

        private static float OutBounce(float x)
        {
            const float n = 7.5625f;
            const float d = 2.75f;
            if (x < 1f / d)
            {
                return n * x * x;
            }
            if (x < 2f / d)
            {
                x -= 1.5f / d;
                return n * x * x + 0.75f;
            }
            if (x < 2.5f / d)
            {
                x -= 2.25f / d;
                return n * x * x + 0.9375f;
            }
            x -= 2.625f / d;
            return n * x * x + 0.984375f;
        }
    }
}
