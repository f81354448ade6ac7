// Stand-in for DOTween's entry points (DOTween, DOVirtual) and its settings/control extensions.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => new TweenerCore<float>(getter, setter, endValue, duration);

        /// <summary>A virtual tween from startValue to endValue that only calls the setter.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float v = startValue;
            return To(() => v, x => { v = x; setter(x); }, endValue, duration);
        }

        /// <summary>Kills (complete: at their end, endless loops excepted), plays or pauses the tweens with this id or target.</summary>
        public static void Kill(object targetOrId, bool complete = false)
        {
            foreach (Tween t in TweenManager.Find(targetOrId))
            {
                if (complete && t.loops >= 0) t.Goto(float.MaxValue);
                t.active = false;
            }
        }
        /// <summary>
        /// This stub's Play, Pause and Kill return nothing, unlike DOTween's, which return how many
        /// tweens they affected.
        /// </summary>
        public static void Play(object targetOrId)
        {
            foreach (Tween t in TweenManager.Find(targetOrId)) t.playing = true;
        }
        public static void Pause(object targetOrId)
        {
            foreach (Tween t in TweenManager.Find(targetOrId)) t.playing = false;
        }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, DOSetter<float> onVirtualUpdate)
            => DOTween.To(onVirtualUpdate, from, to, duration);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { t.isRelative = true; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T From<T>(this T t, bool isRelative = false) where T : Tweener { t.isRelative = isRelative; t.DoFrom(); return t; }

        public static Sequence Append(this Sequence s, Tween t) => s.Insert(s.duration, t, null);
        public static Sequence Join(this Sequence s, Tween t) => s.Insert(s.lastAt, t, null);
        public static Sequence AppendInterval(this Sequence s, float interval) { s.duration += interval; return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s.Insert(s.duration, null, callback);
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween for good (the game never asks it to complete first).</summary>
        public static void Kill(this Tween t, bool complete = false) => t.active = false;
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }

        /// <summary>For a coroutine: waits until the tween completes or is killed.</summary>
        public static YieldInstruction WaitForCompletion(this Tween t) => new TweenWait(t);

        sealed class TweenWait : YieldInstruction
        {
            readonly Tween t;
            public TweenWait(Tween t) { this.t = t; }
            internal override bool KeepWaiting => t.active && !t.complete;
        }
    }
}
