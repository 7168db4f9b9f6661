// Stand-in for DOTween's Transform shortcuts and DOKill (DG.Tweening.ShortcutExtensions): the ones the game calls.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.Kill(target, complete);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.position, v => target.position = v, endValue, duration, Lerp.Vector3);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Lerp.Vector3);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.localPosition.x, x =>
            {
                var position = target.localPosition;
                position.x = x;
                target.localPosition = position;
            }, endValue, duration, Lerp.Float);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.localPosition.y, y =>
            {
                var position = target.localPosition;
                position.y = y;
                target.localPosition = position;
            }, endValue, duration, Lerp.Float);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localScale, v => target.localScale = v, endValue, duration, Lerp.Vector3);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// Vibrato and elasticity are ignored here: the scale swings once out to start plus punch
        /// and back on a half sine, whereas DOTween oscillates vibrato times and elasticity sets
        /// how far each swing goes back past the start.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return new PunchTweener(target, () => target.localScale, v => target.localScale = v, punch, duration);
        }

        // The game rotates this way only by LocalAxisAdd: by the given angles, on the local ones.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            // DOTween's DORotate tweens the world rotation; this one tweens localEulerAngles,
            // which differs only when a parent is rotated.
            return target.DOLocalRotate(endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new ValueTweener<Vector3>(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, Lerp.Vector3, EndAngles(mode));
        }

        // Fast: the shortest way to the given angles; FastBeyond360: the given angles as they are; LocalAxisAdd: by the given angles.
        private static Func<Vector3, Vector3, Vector3> EndAngles(RotateMode mode)
        {
            switch (mode)
            {
                case RotateMode.FastBeyond360:
                    return null;
                case RotateMode.LocalAxisAdd:
                    return (start, by) => new Vector3(start.x + by.x, start.y + by.y, start.z + by.z);
                default:
                    return (start, end) => new Vector3(Shortest(start.x, end.x), Shortest(start.y, end.y), Shortest(start.z, end.z));
            }
        }

        private static float Shortest(float start, float end)
        {
            var difference = (end - start) % 360f;
            if (difference > 180f)
            {
                difference -= 360f;
            }
            else if (difference < -180f)
            {
                difference += 360f;
            }

            return start + difference;
        }
    }
}
