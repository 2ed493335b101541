// Stand-in for DOTween's manager and shortcuts: running tweens advance each frame by Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;

        static readonly List<Tween> running = new List<Tween>();
        static bool subscribed;

        internal static void Add(Tween tween)
        {
            if (!subscribed)
            {
                subscribed = true;
                Host.Updated += Update;
                Host.WorldReset += Clear;
            }
            running.Add(tween);
        }

        static void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween tween in running.ToArray())
            {
                if (!tween.Advance(dt))
                    running.Remove(tween);
            }
        }

        static void Clear()
        {
            foreach (Tween tween in running)
                tween.active = false;
            running.Clear();
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored in this stub; in DOTween, true makes the tweened values
        /// snap to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Tweener tween = new MoveTweener(target, endValue, duration);
            DOTween.Add(tween);
            return tween;
        }

        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None, Vector3? up = null)
        {
            Tweener tween = new LookAtTweener(target, towards, duration, axisConstraint, up ?? Vector3.up);
            DOTween.Add(tween);
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease == Ease.Unset ? DOTween.defaultEaseType : ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
