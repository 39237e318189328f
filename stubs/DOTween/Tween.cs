// Replaces DOTween's tweens (DG.Tweening): Tween, Tweener, Sequence and their settings, run by TweenRunner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onStart;
        internal TweenCallback onComplete;
        internal bool started;
        internal bool complete;
        internal bool independentUpdate;

        // True when the tween's target object has been destroyed (tweens without a target never are).
        internal virtual bool TargetDestroyed
        {
            get { return false; }
        }

        // Moves the tween to the given time from its start, starting it first and completing it at the end.
        internal void GoTo(float time)
        {
            if (!started)
            {
                started = true;
                Begin();
                if (onStart != null)
                {
                    onStart();
                }
            }
            elapsed = time;
            Render(time);
            if (elapsed >= duration)
            {
                complete = true;
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }

        internal abstract void Begin();

        internal abstract void Render(float time);

        /// <summary>
        /// This stub has only four eases, while DOTween has many; any value that is not Linear,
        /// InQuint or InExpo falls to the OutQuad formula in the default branch.
        /// </summary>
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuint:
                    return t * t * t * t * t;
                case Ease.InExpo:
                    return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                default:
                    return -t * (t - 2f);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal abstract void ApplyFrom();
    }

    // A tween of one value of type T between a start and an end, read and written through delegates.
    internal sealed class TweenerCore<T> : Tweener
    {
        UnityEngine.Object target;
        DOGetter<T> getter;
        DOSetter<T> setter;
        Func<T, T, float, T> lerp;
        T startValue;
        T endValue;
        bool startSet;

        internal static TweenerCore<T> Create(UnityEngine.Object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            TweenerCore<T> t = new TweenerCore<T>();
            t.target = target;
            t.getter = getter;
            t.setter = setter;
            t.endValue = endValue;
            t.duration = duration;
            t.lerp = lerp;
            TweenRunner.Add(t);
            return t;
        }

        internal override bool TargetDestroyed
        {
            get { return !ReferenceEquals(target, null) && target == null; }
        }

        // From: the given end becomes the start, the current value the end, and the target jumps there now.
        internal override void ApplyFrom()
        {
            startValue = endValue;
            endValue = getter();
            startSet = true;
            setter(startValue);
        }

        internal override void Begin()
        {
            if (!startSet)
            {
                startValue = getter();
                startSet = true;
            }
        }

        internal override void Render(float time)
        {
            float t = duration <= 0f ? 1f : Math.Min(time / duration, 1f);
            setter(t >= 1f ? lerp(startValue, endValue, 1f) : lerp(startValue, endValue, Evaluate(ease, t)));
        }

        internal static float LerpFloat(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        internal static Vector3 LerpVector3(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public sealed class Sequence : Tween
    {
        // One element: a tween placed at a time, or a callback fired at a time.
        sealed class Element
        {
            internal float at;
            internal Tween tween;
            internal TweenCallback callback;
            internal bool done;
        }

        readonly List<Element> elements = new List<Element>();
        float lastTweenStart;

        internal Sequence()
        {
        }

        internal void Insert(float at, Tween t)
        {
            TweenRunner.Remove(t);
            elements.Add(new Element { at = at, tween = t });
            lastTweenStart = at;
            duration = Math.Max(duration, at + t.duration);
        }

        internal void InsertCallback(TweenCallback callback)
        {
            elements.Add(new Element { at = duration, callback = callback });
        }

        internal float LastTweenStart
        {
            get { return lastTweenStart; }
        }

        internal override void Begin()
        {
        }

        /// <summary>
        /// The sequence's own ease is never used here, so its timeline always runs linearly, unlike
        /// DOTween, where SetEase on a sequence curves the whole timeline.
        /// </summary>
        internal override void Render(float time)
        {
            bool end = time >= duration;
            foreach (Element e in elements)
            {
                if (e.done || time < e.at)
                {
                    continue;
                }
                if (e.callback != null)
                {
                    e.done = true;
                    e.callback();
                }
                else if (e.tween.TargetDestroyed)
                {
                    e.done = true;
                }
                else
                {
                    e.tween.GoTo(end ? e.tween.duration : Math.Min(time - e.at, e.tween.duration));
                    e.done = e.tween.complete;
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        // True: the tween runs on unscaled time, so it plays while Time.timeScale is 0.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.independentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T From<T>(this T t) where T : Tweener
        {
            t.ApplyFrom();
            return t;
        }

        // Places the tween after everything in the sequence so far.
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Insert(s.duration, t);
            return s;
        }

        // Runs the tween alongside the last tween appended or joined.
        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Insert(s.LastTweenStart, t);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.InsertCallback(callback);
            return s;
        }
    }
}
