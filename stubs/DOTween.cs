// Stand-in for DOTween (DG.Tweening): the tweens src/ calls, moved in game time by one hidden
// behaviour that the Unity stand-in's frame loop updates and that is kept across scene loads.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode
    {
        Fast
    }

    public class Tween
    {
        internal float start;
        internal float duration;
        // Takes the part of the duration that is over, from 0 to 1.
        internal Action<float> apply;
    }

    public static class DOVirtual
    {
        // Calls back every frame with the value moved linearly, and last with to itself.
        public static Tween Float(float from, float to, float duration, Action<float> onVirtualUpdate)
        {
            // The value moves linearly in time here, whereas DOTween eases its tweens with OutQuad
            // by default, so values in mid-tween differ from the library's.
            return TweenRunner.Add(duration, t => onVirtualUpdate(t >= 1 ? to : from + (to - from) * t));
        }
    }

    public static class ShortcutExtensions
    {
        // Turns by the shortest arc.
        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Quaternion from = target.localRotation;
            Quaternion to = Quaternion.Euler(endValue.x, endValue.y, endValue.z);
            return TweenRunner.Add(duration, t => target.localRotation = Slerp(from, to, t));
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.localScale;
            Vector3 to = new Vector3(endValue, endValue, endValue);
            return TweenRunner.Add(duration, t => target.localScale = from + (to - from) * t);
        }

        static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            double wa = 1 - t, wb = t;
            if (dot < 0.9999)
            {
                double angle = Math.Acos(dot);
                wa = Math.Sin((1 - t) * angle) / Math.Sin(angle);
                wb = Math.Sin(t * angle) / Math.Sin(angle);
            }
            return new Quaternion((float)(wa * a.x + wb * b.x), (float)(wa * a.y + wb * b.y), (float)(wa * a.z + wb * b.z), (float)(wa * a.w + wb * b.w));
        }
    }

    class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        List<Tween> tweens = new List<Tween>();

        internal static Tween Add(float duration, Action<float> apply)
        {
            if (!runner)
            {
                GameObject go = new GameObject("DOTween");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            Tween tween = new Tween();
            tween.start = Time.time;
            tween.duration = duration;
            tween.apply = apply;
            runner.tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                // Each tween gets the plain elapsed fraction, so rotations and scales also run
                // linearly, unlike DOTween's default OutQuad ease.
                float t = Math.Min(1f, (Time.time - tween.start) / tween.duration);
                tween.apply(t);
                if (t >= 1)
                    tweens.Remove(tween);
            }
        }
    }
}
