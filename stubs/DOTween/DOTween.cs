// Stand-in for DOTween (DG.Tweening): the tweens and settings that the game's scripts call.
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
        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration) => new Tween();
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => new Tween();
        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration) => new Tween();
        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => new Tween();
        public static Tween DOScale(this Transform target, Vector3 endValue, float duration) => new Tween();
        public static Tween DOScale(this Transform target, float endValue, float duration) => new Tween();
        public static Tween DOFade(this CanvasGroup target, float endValue, float duration) => new Tween();
    }
}
