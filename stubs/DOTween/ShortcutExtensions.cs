// Stand-in for DOTween's shortcut methods on Transform, Graphic/Image, CanvasGroup and Material (the ones the game calls).
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static TweenerCore<T> To<T>(object target, DOGetter<T> g, DOSetter<T> s, T end, float duration)
            => new TweenerCore<T>(g, s, end, duration) { target = target };

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => To(target, () => target.localScale, x => target.localScale = x, endValue, duration);
        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
            => To(target, () => target.position, x => target.position = x, endValue, duration);
        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
            => To(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration);
        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
            => To(target, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration);
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
            => To(target, () => target.localPosition, x => target.localPosition = x, endValue, duration);
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
            => To(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration);
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
            => To(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration);

        /// <summary>Tweens the euler angles; RotateMode.Fast takes the shortest way to the end rotation.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
            => Rotate(To(target, () => target.eulerAngles, x => target.eulerAngles = x, endValue, duration), mode);
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(To(target, () => target.localEulerAngles, x => target.localEulerAngles = x, endValue, duration), mode);
        static Tweener Rotate(TweenerCore<Vector3> t, RotateMode mode)
        {
            if (mode == RotateMode.Fast)
                t.fixEnd = (s, e) => s + new Vector3(Mathf.DeltaAngle(s.x, e.x), Mathf.DeltaAngle(s.y, e.y), Mathf.DeltaAngle(s.z, e.z));
            return t;
        }

        /// <summary>Rotates by byValue, adding each frame's part to the current local rotation (so it blends with other rotations).</summary>
        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration)
        {
            Vector3 done = Vector3.zero;
            return To(target, () => done, x => { target.localRotation = target.localRotation * Quaternion.Euler(x - done); done = x; }, byValue, duration);
        }

        /// <summary>Shakes the local position around its start, fading out, and ends back at the start.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool snapping)
        {
            var t = To(target, () => target.localPosition, x => target.localPosition = x, Vector3.zero, duration);
            t.ease = Ease.Linear;
            float shakes = Mathf.Max(1, vibrato * duration);
            // This stub ignores randomness and snapping. The offset steps around a fixed angle
            // sequence, about vibrato times duration steps in all, and shrinks linearly with k.
            // DOTween instead picks each shake direction at random within randomness degrees, and
            // its snapping rounds the positions to whole values.
            t.lerp = (s, e, k) =>
            {
                if (k >= 1) return s;
                int n = (int)(k * shakes);
                float a = n * 2.4f;
                return s + new Vector3(strength.x * Mathf.Cos(a), strength.y * Mathf.Sin(a), strength.z * Mathf.Cos(a * 1.3f)) * (1 - k);
            };
            return t;
        }

        /// <summary>Moves the local position to endValue in numJumps arcs of height jumpPower.</summary>
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            var t = To(target, () => target.localPosition, x => target.localPosition = x, endValue, duration);
            t.ease = Ease.Linear;
            t.lerp = (s, e, k) => Vector3.LerpUnclamped(s, e, k) + Vector3.up * (jumpPower * Mathf.Abs(Mathf.Sin(Mathf.PI * k * numJumps)));
            return t;
        }

        /// <summary>Kills the tweens of this target (a Transform, a Graphic, ...); complete first sets them at their end.</summary>
        public static void DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        public static void DOKill(this Material target) => DOTween.Kill(target);

        public static Tweener DOFade(this MaskableGraphic target, float endValue, float duration)
            => To(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
        public static Tweener DOColor(this MaskableGraphic target, Color endValue, float duration)
            => To(target, () => target.color, x => target.color = x, endValue, duration);
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
            => To(target, () => target.fillAmount, x => target.fillAmount = x, Mathf.Clamp01(endValue), duration);
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => To(target, () => target.alpha, x => target.alpha = x, endValue, duration);

        public static Tweener DOOffset(this Material target, Vector2 endValue, string property, float duration)
            => To(target, () => target.GetTextureOffset(property), x => target.SetTextureOffset(property, x), endValue, duration);
    }
}
