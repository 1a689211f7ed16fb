// Stand-in for DOTween (DG.Tweening): DOTween entry points, tween settings and the shortcut extensions the game calls.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Float(getter, setter, endValue, duration, null);
        }

        internal static Tweener Float(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, Object target)
        {
            return new TweenerCore<float>(getter, setter, endValue, duration,
                (a, b, t) => a + (b - a) * t, (a, b) => Mathf.Abs(b - a), target);
        }

        internal static Tweener Vector(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, Object target)
        {
            return new TweenerCore<Vector3>(getter, setter, endValue, duration,
                (a, b, t) => a + (b - a) * t, Vector3.Distance, target);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tweener
        {
            t._ease = ease;
            t._easeCurve = null;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tweener
        {
            t._easeCurve = animCurve;
            return t;
        }

        // True: the tween runs on unscaled time, ignoring Time.timeScale.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t._isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetSpeedBased<T>(this T t) where T : Tweener
        {
            t._isSpeedBased = true;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t._onComplete = action;
            return t;
        }

        public static T From<T>(this T t) where T : Tweener
        {
            t.SetFrom();
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Vector(() => target.position, v => target.position = v, endValue, duration, target);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Vector(() => target.localPosition, v => target.localPosition = v, endValue, duration, target);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Float(() => target.localPosition.y, y =>
            {
                Vector3 pos = target.localPosition;
                pos.y = y;
                target.localPosition = pos;
            }, endValue, duration, target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.Vector(() => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration, target);
        }

        // LocalAxisAdd: turns by the given euler angles around the local axes, starting from the rotation at start.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            // mode is ignored: every call turns by endValue around the local axes, as with
            // LocalAxisAdd, while in DOTween RotateMode.Fast rotates to endValue as the target
            // local rotation.
            Quaternion startRotation = target.localRotation;
            return DOTween.Vector(() =>
            {
                startRotation = target.localRotation;
                return Vector3.zero;
            }, v => target.localRotation = startRotation * Quaternion.Euler(v), endValue, duration, target);
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return DOTween.Float(() => target.orthographicSize, v => target.orthographicSize = v, endValue, duration, target);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.Float(() => target.color.a, a =>
            {
                Color color = target.color;
                color.a = a;
                target.color = color;
            }, endValue, duration, target);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Float(() => target.alpha, a => target.alpha = a, endValue, duration, target);
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return DOTween.Float(() => target.volume, v => target.volume = v, endValue, duration, target);
        }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return DOTween.Float(() => target.GetFloat(property), v => target.SetFloat(property, v), endValue, duration, target);
        }
    }
}
