// Stand-in for DOTween (DG.Tweening): the tweens and settings that the game's scripts call, advanced each frame by a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InOutQuad, OutCubic, OutExpo, OutBack }
    public enum RotateMode { Fast, FastBeyond360 }
    public delegate void TweenCallback();

    public class Tween
    {
        internal Ease ease = Ease.Linear;
        internal TweenCallback onComplete;
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Action<float> apply;
        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        /// <summary>The eased share of the way, 0 at the start and 1 at the end.</summary>
        internal float Eased(float t)
        {
            switch (ease)
            {
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.OutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
                case Ease.OutBack: return 1f + 2.70158f * (t - 1f) * (t - 1f) * (t - 1f) + 1.70158f * (t - 1f) * (t - 1f);
                default: return t;
            }
        }
    }

    /// <summary>The object kept across loads, left out of FindObjectsByType, whose Update moves every tween on in scaled time.</summary>
    class TweenRunner : MonoBehaviour
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static TweenRunner runner;

        static TweenRunner() => Engine.reset += tweens.Clear;

        /// <summary>A tween of target over duration seconds: apply gets the eased share each frame, then 1 at the end.</summary>
        internal static Tween Run(UnityEngine.Object target, float duration, Action<float> apply)
        {
            if (!runner)
            {
                var holder = new GameObject("[DOTween]") { hidden = true };
                DontDestroyOnLoad(holder);
                runner = holder.AddComponent<TweenRunner>();
            }
            var tween = new Tween { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                // A tween whose target is destroyed stops without completing.
                if (!tween.target) { tweens.Remove(tween); continue; }
                tween.elapsed = Mathf.Min(tween.elapsed + Time.deltaTime, tween.duration);
                tween.apply(tween.Eased(tween.duration > 0f ? tween.elapsed / tween.duration : 1f));
                if (tween.elapsed < tween.duration) continue;
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var from = target.position;
            return TweenRunner.Run(target, duration, e => target.position = from + (endValue - from) * e);
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => Rotate(target, false, endValue, duration, mode);

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            var from = target.localPosition.x;
            return TweenRunner.Run(target, duration, e => target.localPosition = new Vector3(Mathf.LerpUnclamped(from, endValue, e), target.localPosition.y, target.localPosition.z));
        }

        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => Rotate(target, true, endValue, duration, mode);

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var from = target.localScale;
            return TweenRunner.Run(target, duration, e => target.localScale = from + (endValue - from) * e);
        }

        public static Tween DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            var from = target.alpha;
            return TweenRunner.Run(target, duration, e => target.alpha = Mathf.LerpUnclamped(from, endValue, e));
        }

        /// <summary>
        /// Turns through the euler angles: FastBeyond360 from the current ones to endValue as given,
        /// Fast each angle the short way round.
        /// </summary>
        static Tween Rotate(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            var from = local ? target.localEulerAngles : target.eulerAngles;
            var by = mode == RotateMode.FastBeyond360 ? endValue - from
                : new Vector3(Mathf.DeltaAngle(from.x, endValue.x), Mathf.DeltaAngle(from.y, endValue.y), Mathf.DeltaAngle(from.z, endValue.z));
            return TweenRunner.Run(target, duration, e =>
            {
                if (local) target.localEulerAngles = from + by * e;
                else target.eulerAngles = from + by * e;
            });
        }
    }
}
