// Stand-in for DOTween (DG.Tweening): tweens advanced each frame in scaled time by a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        public TweenCallback onComplete;
        internal UnityEngine.Object target;
        internal Action<float> apply;
        internal float duration, elapsed;
        internal bool active = true, linear;

        /// <summary>Stops the tween; with complete it first jumps to the end and fires onComplete.</summary>
        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete && target != null) Finish(); else active = false;
        }

        internal void Finish()
        {
            active = false;
            apply(1f);
            if (onComplete != null) onComplete();
        }

        internal void Advance(float dt)
        {
            elapsed += dt;
            if (elapsed >= duration) { Finish(); return; }
            float t = elapsed / duration;
            apply(linear ? t : t * (2f - t)); // OutQuad, DOTween's default ease
        }
    }

    public class Tweener : Tween { }

    /// <summary>The hidden DontDestroyOnLoad component whose Update advances every tween.</summary>
    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(UnityEngine.Object target, float duration, Action<float> apply, bool linear = false)
        {
            if (runner == null)
            {
                tweens.Clear(); // an Engine.Reset destroyed the old runner with its world
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            var tw = new Tweener { target = target, duration = duration, apply = apply, linear = linear };
            tweens.Add(tw);
            return tw;
        }

        void Update()
        {
            foreach (var tw in tweens.ToArray())
            {
                if (!tw.active) continue;
                if (tw.target == null) tw.active = false; else tw.Advance(Time.deltaTime);
            }
            tweens.RemoveAll(tw => !tw.active);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            // Here each start value is read when the tween is created; DOTween reads it when the
            // tween starts, on its first update.
            var s = t.position;
            return TweenRunner.Add(t, duration, k => t.position = Vector3.Lerp(s, endValue, k));
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            var s = t.localPosition;
            return TweenRunner.Add(t, duration, k => t.localPosition = Vector3.Lerp(s, endValue, k));
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration)
        {
            var s = t.localEulerAngles;
            return TweenRunner.Add(t, duration, k => t.localEulerAngles = new Vector3(
                Mathf.LerpAngle(s.x, endValue.x, k), Mathf.LerpAngle(s.y, endValue.y, k), Mathf.LerpAngle(s.z, endValue.z, k)));
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            var s = t.localScale;
            return TweenRunner.Add(t, duration, k => t.localScale = Vector3.Lerp(s, endValue, k));
        }

        /// <summary>Shakes the scale by punch with vibrato decaying half-swings (elasticity not modelled) and ends at the start scale.</summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            var s = t.localScale;
            return TweenRunner.Add(t, duration, k => t.localScale = k >= 1f ? s
                : s + punch * (Mathf.Sin(k * Mathf.PI * Mathf.Max(1, vibrato)) * (1f - k)), true);
        }

        public static Tweener DOColor(this Material m, Color endValue, float duration)
        {
            var s = m.color;
            return TweenRunner.Add(m, duration, k => m.color = Color.Lerp(s, endValue, k));
        }

        public static Tweener DOColor(this Material m, Color endValue, string property, float duration)
        {
            var s = m.GetColor(property);
            return TweenRunner.Add(m, duration, k => m.SetColor(property, Color.Lerp(s, endValue, k)));
        }

        public static Tweener DOColor(this Graphic g, Color endValue, float duration)
        {
            var s = g.color;
            return TweenRunner.Add(g, duration, k => g.color = Color.Lerp(s, endValue, k));
        }
    }
}
