// Stand-in for DOTween's shortcut methods on Transform, Graphic/Image, CanvasGroup and Material (the ones the game calls).
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static TweenerCore<Vector3, Vector3, VectorOptions> V(object target, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float duration)
            => new TweenerCore<Vector3, Vector3, VectorOptions>(g, s, end, duration) { target = target };
        static TweenerCore<float, float, FloatOptions> F(object target, DOGetter<float> g, DOSetter<float> s, float end, float duration)
            => new TweenerCore<float, float, FloatOptions>(g, s, end, duration) { target = target };

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
            => V(target, () => target.localScale, x => target.localScale = x, endValue, duration);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => V(target, () => target.position, x => target.position = x, endValue, duration);
        public static TweenerCore<float, float, FloatOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => F(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration);
        public static TweenerCore<float, float, FloatOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => F(target, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => V(target, () => target.localPosition, x => target.localPosition = x, endValue, duration);
        public static TweenerCore<float, float, FloatOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => F(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration);
        public static TweenerCore<float, float, FloatOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => F(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration);

        /// <summary>Tweens the euler angles; RotateMode.Fast takes the shortest way to the end rotation.</summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(V(target, () => target.eulerAngles, x => target.eulerAngles = x, endValue, duration), mode);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(V(target, () => target.localEulerAngles, x => target.localEulerAngles = x, endValue, duration), mode);
        static TweenerCore<Vector3, Vector3, VectorOptions> Rotate(TweenerCore<Vector3, Vector3, VectorOptions> t, RotateMode mode)
        {
            if (mode == RotateMode.Fast)
                t.fixEnd = (s, e) => s + new Vector3(Mathf.DeltaAngle(s.x, e.x), Mathf.DeltaAngle(s.y, e.y), Mathf.DeltaAngle(s.z, e.z));
            return t;
        }

        /// <summary>Rotates by byValue, adding each frame's part to the current local rotation (so it blends with other rotations).</summary>
        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration)
        {
            Vector3 done = Vector3.zero;
            return V(target, () => done, x => { target.localRotation = target.localRotation * Quaternion.Euler(x - done); done = x; }, byValue, duration);
        }

        /// <summary>Shakes the local position around its start, fading out, and ends back at the start.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            var t = V(target, () => target.localPosition, x => target.localPosition = x, Vector3.zero, duration);
            t.ease = Ease.Linear;
            t.fixEnd = (s, e) => s;
            float shakes = Mathf.Max(1, vibrato * duration);
            t.lerp = (s, e, k) =>
            {
                if (k >= 1) return s;
                int n = (int)(k * shakes);
                float a = n * 2.4f, f = fadeOut ? 1 - k : 1;
                return s + new Vector3(strength.x * Mathf.Cos(a), strength.y * Mathf.Sin(a), strength.z * Mathf.Cos(a * 1.3f)) * f;
            };
            return t;
        }

        /// <summary>Moves the local position to endValue in numJumps arcs of height jumpPower.</summary>
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            var t = V(target, () => target.localPosition, x => target.localPosition = x, endValue, duration);
            t.ease = Ease.Linear;
            t.lerp = (s, e, k) => Vector3.LerpUnclamped(s, e, k) + Vector3.up * (jumpPower * Mathf.Abs(Mathf.Sin(Mathf.PI * k * numJumps)));
            return t;
        }

        /// <summary>Kills the tweens of this target (a Transform, a Graphic, ...).</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOKill(this Material target, bool complete = false) => DOTween.Kill(target, complete);

        public static TweenerCore<float, float, FloatOptions> DOFade(this Graphic target, float endValue, float duration)
            => F(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration)
            => new TweenerCore<Color, Color, ColorOptions>(() => target.color, x => target.color = x, endValue, duration) { target = target };
        public static TweenerCore<float, float, FloatOptions> DOFillAmount(this Image target, float endValue, float duration)
            => F(target, () => target.fillAmount, x => target.fillAmount = x, Mathf.Clamp01(endValue), duration);
        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
            => F(target, () => target.alpha, x => target.alpha = x, endValue, duration);

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOOffset(this Material target, Vector2 endValue, string property, float duration)
            => new TweenerCore<Vector2, Vector2, VectorOptions>(() => target.GetTextureOffset(property), x => target.SetTextureOffset(property, x), endValue, duration) { target = target };
    }
}
