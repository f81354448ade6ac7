// Stand-in for DOTween's tween types (Tween, Tweener, TweenerCore, Sequence): they move their targets over engine time, stepped each frame from Engine.OnFrame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InSine, OutSine, InQuad, OutQuad, InOutQuad, OutQuart, InOutQuart, OutExpo, InOutCirc, InOutBack, InFlash, OutFlash }
    /// <summary>
    /// Only Restart and Incremental exist in this stub, while DOTween also has Yoyo. The Ease list
    /// above is likewise a subset of DOTween's eases.
    /// </summary>
    public enum LoopType { Restart, Incremental }
    public enum RotateMode { Fast, FastBeyond360 }
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public object id, target;
        internal float duration, delay, elapsedDelay, position;
        internal int loops = 1, doneLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool isRelative, playing = true, active = true, started, complete, isSequenced;
        internal TweenCallback onStart, onComplete, onStepComplete;

        internal Tween() { TweenManager.tweens.Add(this); }

        /// <summary>Advances by dt seconds: the delay first, then the tween.</summary>
        internal void Update(float dt)
        {
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
            }
            Goto(position + dt);
        }

        /// <summary>Moves to a time (seconds over all loops), firing the callbacks passed on the way.</summary>
        internal void Goto(float to)
        {
            if (complete || !active) return;
            if (!started)
            {
                started = true;
                Startup();
                onStart?.Invoke();
            }
            int total = duration <= 0 ? 1 : loops;      // -1 = endless
            bool end = total >= 0 && to >= duration * total;
            if (end) to = duration * total;
            position = to;
            int loop = end ? total - 1 : (int)(to / duration);
            while (doneLoops < loop)
            {
                ApplyAt(doneLoops++, 1);
                onStepComplete?.Invoke();
            }
            ApplyAt(loop, end ? 1 : (to - loop * duration) / duration);
            if (!end) return;
            doneLoops = total;
            complete = true;
            onStepComplete?.Invoke();
            onComplete?.Invoke();
            if (!isSequenced) active = false;
        }

        void ApplyAt(int loop, float t) { Apply(loop, Eval(ease, t)); }

        /// <summary>Back to the start values (a sequence starting a new loop).</summary>
        internal void Rewind()
        {
            if (!started) return;
            complete = false;
            position = 0;
            doneLoops = 0;
            ApplyAt(0, 0);
        }

        internal virtual void Startup() { }
        /// <summary>Sets the target at eased fraction e of loop number loop.</summary>
        internal abstract void Apply(int loop, float e);

        static float Eval(Ease ease, float t)
        {
            const float pi = Mathf.PI;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - Mathf.Cos(t * pi / 2);
                case Ease.OutSine: return Mathf.Sin(t * pi / 2);
                case Ease.InQuad: case Ease.InFlash: return t * t;   // the flashes without their flash count
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.OutQuart: return 1 - (1 - t) * (1 - t) * (1 - t) * (1 - t);
                case Ease.InOutQuart: return t < 0.5f ? 8 * t * t * t * t : 1 - 8 * (1 - t) * (1 - t) * (1 - t) * (1 - t);
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
                case Ease.InOutCirc: return t < 0.5f ? (1 - Mathf.Sqrt(1 - 4 * t * t)) / 2 : (Mathf.Sqrt(1 - (2 - 2 * t) * (2 - 2 * t)) + 1) / 2;
                case Ease.InOutBack:
                    const float s = 1.70158f * 1.525f;
                    float u = 2 * t;
                    return u < 1 ? u * u * ((s + 1) * u - s) / 2 : ((u - 2) * (u - 2) * ((s + 1) * (u - 2) + s) + 2) / 2;
                default: return t * (2 - t);                            // OutQuad, DOTween's default
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal abstract void DoFrom();
    }

    public sealed class Sequence : Tween
    {
        class Item { public float at; public Tween t; public TweenCallback cb; public bool done; }
        readonly List<Item> items = new List<Item>();
        internal float lastAt;
        int curLoop;

        internal Sequence() { ease = Ease.Linear; }

        /// <summary>Puts a tween (its delay becomes an interval) or a callback at a time of the sequence.</summary>
        internal Sequence Insert(float at, Tween t, TweenCallback cb)
        {
            if (t != null)
            {
                t.isSequenced = true;
                at += t.delay;
                t.delay = 0;
                duration = Math.Max(duration, at + t.duration * t.loops);
                lastAt = at;
            }
            items.Add(new Item { at = at, t = t, cb = cb });
            return this;
        }

        internal override void Apply(int loop, float e)
        {
            float p = e * duration;
            if (loop != curLoop)
            {
                curLoop = loop;
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    items[i].done = false;
                    items[i].t?.Rewind();
                }
            }
            for (int i = 0; i < items.Count; i++)
            {
                Item it = items[i];
                if (it.done || p < it.at) continue;
                if (it.cb != null)
                {
                    it.done = true;
                    it.cb();
                }
                else
                {
                    it.t.Goto(p - it.at);
                    it.done = it.t.complete || !it.t.active;
                }
            }
        }
    }

    internal static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.OnFrame += Step;
            Engine.OnReset += tweens.Clear;
        }

        /// <summary>Runs every playing tween one frame; a tween whose target was destroyed is killed (DOTween's safe mode).</summary>
        static void Step()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.isSequenced || !t.playing) continue;
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.active = false;
                    continue;
                }
                try
                {
                    t.Update(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: an error inside a tween was caught: " + e);
                }
            }
            tweens.RemoveAll(t => !t.active || t.isSequenced);
        }

        /// <summary>The standalone live tweens whose id or target is x.</summary>
        internal static List<Tween> Find(object x)
        {
            return tweens.FindAll(t => t.active && !t.isSequenced && (Equals(t.id, x) || Equals(t.target, x)));
        }
    }

    /// <summary>Interpolation of the value types the shortcuts tween.</summary>
    internal static class Values
    {
        internal static object Lerp(object a, object b, float t)
        {
            switch (a)
            {
                case float f: return f + ((float)b - f) * t;
                case Vector2 v: return Vector2.LerpUnclamped(v, (Vector2)b, t);
                case Vector3 v: return Vector3.LerpUnclamped(v, (Vector3)b, t);
                case Color c: Color d = (Color)b; return new Color(c.r + (d.r - c.r) * t, c.g + (d.g - c.g) * t, c.b + (d.b - c.b) * t, c.a + (d.a - c.a) * t);
                default: return b;
            }
        }
        internal static object Add(object a, object b)
        {
            switch (a)
            {
                case float f: return f + (float)b;
                case Vector3 v: return v + (Vector3)b;
                // A relative end value of any type other than float or Vector3, such as Vector2 or
                // Color, is returned unchanged here rather than added to the start value as
                // DOTween does. So SetRelative on such a tween ends at the given value itself.
                default: return b;
            }
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>A tween of one value from its getter's value to endValue, written through its setter.</summary>
    public class TweenerCore<T1> : Tweener
    {
        readonly DOGetter<T1> getter;
        readonly DOSetter<T1> setter;
        internal T1 startValue, endValue;
        bool valuesSet;
        internal Func<T1, T1, float, T1> lerp = (a, b, t) => (T1)Values.Lerp(a, b, t);
        internal Func<T1, T1, T1> fixEnd;           // e.g. the shortest way round for RotateMode.Fast

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T1 endValue, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
        }

        internal override void Startup()
        {
            if (valuesSet) return;
            valuesSet = true;
            startValue = getter();
            if (isRelative) endValue = (T1)Values.Add(startValue, endValue);
            else if (fixEnd != null) endValue = fixEnd(startValue, endValue);
        }

        /// <summary>From(): the end value becomes the start, the current value the end; the target jumps there at once.</summary>
        internal override void DoFrom()
        {
            T1 current = getter();
            startValue = isRelative ? (T1)Values.Add(current, endValue) : endValue;
            endValue = current;
            valuesSet = true;
            setter(startValue);
        }

        internal override void Apply(int loop, float e)
        {
            setter(lerp(startValue, endValue, loopType == LoopType.Incremental ? loop + e : e));
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>Only for the namespace, which the game imports.</summary>
    public struct FloatOptions { }
}
