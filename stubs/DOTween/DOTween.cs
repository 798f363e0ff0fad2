// Working replacement for DOTween (DG.Tweening): tweens of transforms and images driven by the
// engine stand-in's frames in scaled time. Only what the game calls. Not DOTween's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    /// <summary>
    /// Runs from the value the target had to the end value over the duration, then calls OnComplete once.
    /// </summary>
    public class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal int loops = 1;
        internal Action<float> apply;
        internal TweenCallback onComplete;
        internal bool killed;
        internal int frame = Engine.frame;

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>
        /// -1 restarts the tween for ever.
        /// </summary>
        public Tween SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }

        internal void Update(float deltaTime)
        {
            if (target is UnityEngine.Object o && !o)
            {
                killed = true;
                return;
            }
            elapsed += deltaTime;
            // Progress here is linear, while DOTween's default ease is OutQuad.
            apply(duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration));
            if (elapsed < duration) return;
            if (loops == -1 || --loops > 0)
            {
                elapsed = 0f;
                return;
            }
            killed = true;
            try
            {
                if (onComplete != null) onComplete();
            }
            catch (Exception exception)
            {
                Engine.LogException(exception);
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static Tween To(object target, float duration, Action<float> apply)
        {
            var tween = new Tween { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        /// <summary>
        /// Advances every tween made before this frame by the frame's scaled time; the engine stand-in
        /// calls it each frame.
        /// </summary>
        public static void Step(float deltaTime)
        {
            foreach (Tween tween in tweens.ToList())
                if (!tween.killed && tween.frame < Engine.frame) tween.Update(deltaTime);
            tweens.RemoveAll(t => t.killed);
        }

        internal static int Kill(object target)
        {
            int count = 0;
            foreach (Tween tween in tweens.Where(t => t.target == target && !t.killed))
            {
                tween.killed = true;
                count++;
            }
            return count;
        }

        /// <summary>
        /// KillAll returns nothing here, while DOTween's returns the number of tweens killed.
        /// </summary>
        public static void KillAll()
        {
            tweens.Clear();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localPosition;
            return DOTween.To(target, duration, t => target.localPosition = Vector3.Lerp(from, endValue, t));
        }

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float from = target.localPosition.x;
            return DOTween.To(target, duration, t => target.localPosition = new Vector3(from + (endValue - from) * t, target.localPosition.y, target.localPosition.z));
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = target.localPosition.y;
            return DOTween.To(target, duration, t => target.localPosition = new Vector3(target.localPosition.x, from + (endValue - from) * t, target.localPosition.z));
        }

        /// <summary>
        /// Fast turns the short way round; FastBeyond360 turns the whole way to the given angles.
        /// </summary>
        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = target.localEulerAngles;
            Vector3 to = endValue;
            if (mode == RotateMode.Fast) to = from + new Vector3(ShortWay(from.x, endValue.x), ShortWay(from.y, endValue.y), ShortWay(from.z, endValue.z));
            return DOTween.To(target, duration, t => target.localEulerAngles = Vector3.Lerp(from, to, t));
        }

        static float ShortWay(float from, float to)
        {
            return ((to - from) % 360f + 540f) % 360f - 180f;
        }

        public static Tween DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            Quaternion from = target.rotation;
            return DOTween.To(target, duration, t =>
            {
                float sign = from.x * endValue.x + from.y * endValue.y + from.z * endValue.z + from.w * endValue.w < 0f ? -1f : 1f;
                Quaternion q = new Quaternion(from.x + (sign * endValue.x - from.x) * t, from.y + (sign * endValue.y - from.y) * t, from.z + (sign * endValue.z - from.z) * t, from.w + (sign * endValue.w - from.w) * t);
                float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
                target.rotation = new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
            });
        }

        public static Tween DOColor(this Image target, Color endValue, float duration)
        {
            Color from = target.color;
            return DOTween.To(target, duration, t => target.color = Color.Lerp(from, endValue, t));
        }

        public static Tween DOFillAmount(this Image target, float endValue, float duration)
        {
            float from = target.fillAmount;
            return DOTween.To(target, duration, t => target.fillAmount = from + (endValue - from) * t);
        }

        /// <summary>
        /// Stops the target's tweens where they are, without completing them.
        /// </summary>
        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }
    }
}
