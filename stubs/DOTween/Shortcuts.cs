// Stand-in for DOTween's shortcut extensions (DOLocalRotate, DOKill, DOFade, DOAnchorPos/X/Y) on Unity components.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                Vector3 s = target.localEulerAngles;
                Vector3 c = new Vector3(Wrap(endValue.x - s.x), Wrap(endValue.y - s.y), Wrap(endValue.z - s.z));
                return f => target.localRotation = Quaternion.Euler(new Vector3(s.x + c.x * f, s.y + c.y * f, s.z + c.z * f));
            }));
        }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.KillTarget(target, complete); }

        static float Wrap(float d)
        {
            d %= 360f;
            if (d > 180f) d -= 360f; else if (d < -180f) d += 360f;
            return d;
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                float s = target.alpha;
                return f => target.alpha = s + (endValue - s) * f;
            }));
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                Vector2 s = target.anchoredPosition;
                return f => target.anchoredPosition = new Vector2(Snap(s.x + (endValue.x - s.x) * f, snapping), Snap(s.y + (endValue.y - s.y) * f, snapping));
            }));
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                float s = target.anchoredPosition.x;
                return f => target.anchoredPosition = new Vector2(Snap(s + (endValue - s) * f, snapping), target.anchoredPosition.y);
            }));
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                float s = target.anchoredPosition.y;
                return f => target.anchoredPosition = new Vector2(target.anchoredPosition.x, Snap(s + (endValue - s) * f, snapping));
            }));
        }

        static float Snap(float v, bool snapping) { return snapping ? (float)Math.Round(v) : v; }
    }
}
