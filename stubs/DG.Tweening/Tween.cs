// Stand-in for DOTween's tween types (DG.Tweening.Tween, Tweener, Sequence, TweenCallback, Ease, RotateMode, TweenExtensions.Kill).
// A tween waits until Play() (the game was built with DOTween's auto-play off: HandRankController creates a tween
// and plays it later), then moves its value over the duration on the engine clock and calls OnComplete.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InOutSine,
        OutSine
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        LocalAxisAdd
    }

    // DOTween's TweenExtensions.Kill: an extension method, so a tween never made (null) is passed over.
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
            {
                t.Terminate(complete);
            }
        }
    }

    public abstract class Tween
    {
        internal object Target;
        /// <summary>
        /// A tween here starts linear unless an ease is set, whereas DOTween's default ease is
        /// OutQuad, so tweens that set no ease move at a steady rate here.
        /// </summary>
        internal Ease EaseType = Ease.Linear;
        internal float Delay;
        internal float Duration;
        internal TweenCallback CompleteCallback;
        internal TweenCallback UpdateCallback;
        internal Sequence Parent;
        internal bool IsPlaying;
        internal bool IsStarted;
        internal bool IsComplete;
        internal bool IsKilled;
        private float _delayElapsed;
        private float _elapsed;

        internal Tween()
        {
            TweenManager.Add(this);
        }

        internal void Terminate(bool complete)
        {
            if (IsKilled || Parent != null)
            {
                return;
            }

            if (complete && !IsComplete)
            {
                StartIfNeeded();
                _elapsed = Duration;
                GoTo(Duration);
                Finish();
            }

            IsKilled = true;
            IsPlaying = false;
            TweenManager.Remove(this);
        }

        // Captures the start values when the tween (or its place in a sequence) begins.
        internal abstract void Startup();

        internal abstract void GoTo(float position);

        internal virtual bool HasDestroyedTarget()
        {
            var unityObject = Target as UnityEngine.Object;
            return Target != null && unityObject == null;
        }

        internal void Step(float deltaTime)
        {
            if (_delayElapsed < Delay)
            {
                _delayElapsed += deltaTime;
                if (_delayElapsed < Delay)
                {
                    return;
                }

                deltaTime = _delayElapsed - Delay;
            }

            StartIfNeeded();
            _elapsed = Math.Min(_elapsed + deltaTime, Duration);
            GoTo(_elapsed);
            if (_elapsed >= Duration && !IsComplete)
            {
                Finish();
                Terminate(false);
            }
        }

        internal void StartIfNeeded()
        {
            if (!IsStarted)
            {
                IsStarted = true;
                Startup();
            }
        }

        internal void Finish()
        {
            IsComplete = true;
            if (CompleteCallback != null)
            {
                CompleteCallback();
            }
        }

        internal float Eased(float t)
        {
            switch (EaseType)
            {
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine:
                    return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
                default:
                    return t;
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal abstract void ApplyFrom();

        internal override void GoTo(float position)
        {
            Apply(Eased(Duration > 0 ? Math.Min(1f, position / Duration) : 1f));
            if (UpdateCallback != null)
            {
                UpdateCallback();
            }
        }

        internal abstract void Apply(float t);
    }

    // A tween of one value read and written through a getter and setter.
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly Func<T> _getter;
        private readonly Action<T> _setter;
        private readonly Func<T, T, float, T> _lerp;
        private readonly Func<T, T, T> _resolveEnd;
        private T _startValue;
        private T _endValue;
        private bool _isFrom;

        public ValueTweener(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp,
            Func<T, T, T> resolveEnd = null)
        {
            Target = target;
            Duration = duration;
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            _lerp = lerp;
            _resolveEnd = resolveEnd;
        }

        internal override void Startup()
        {
            if (_isFrom)
            {
                return;
            }

            _startValue = _getter();
            if (_resolveEnd != null)
            {
                _endValue = _resolveEnd(_startValue, _endValue);
            }
        }

        // From(): the target jumps to the given value at once and tweens back to where it was.
        internal override void ApplyFrom()
        {
            if (IsStarted)
            {
                return;
            }

            _startValue = _endValue;
            _endValue = _getter();
            _isFrom = true;
            _setter(_startValue);
        }

        internal override void Apply(float t)
        {
            _setter(_lerp(_startValue, _endValue, t));
        }
    }

    // DOPunch…: swings out by the punch and back to the start.
    internal sealed class PunchTweener : Tweener
    {
        private readonly Func<UnityEngine.Vector3> _getter;
        private readonly Action<UnityEngine.Vector3> _setter;
        private readonly UnityEngine.Vector3 _punch;
        private UnityEngine.Vector3 _startValue;

        public PunchTweener(object target, Func<UnityEngine.Vector3> getter, Action<UnityEngine.Vector3> setter, UnityEngine.Vector3 punch, float duration)
        {
            Target = target;
            Duration = duration;
            _getter = getter;
            _setter = setter;
            _punch = punch;
        }

        internal override void Startup()
        {
            _startValue = _getter();
        }

        internal override void ApplyFrom()
        {
        }

        internal override void Apply(float t)
        {
            var swing = t >= 1f ? 0f : (float)Math.Sin(Math.PI * t);
            _setter(Lerp.Vector3(_startValue, new UnityEngine.Vector3(_startValue.x + _punch.x, _startValue.y + _punch.y, _startValue.z + _punch.z), swing));
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> _items = new List<KeyValuePair<float, Tween>>();

        internal Sequence()
        {
        }

        internal void Add(Tween tween)
        {
            if (tween == null || tween.Parent != null || tween.IsKilled)
            {
                return;
            }

            TweenManager.Remove(tween);
            tween.Parent = this;
            tween.IsPlaying = false;
            _items.Add(new KeyValuePair<float, Tween>(Duration, tween));
            Duration += tween.Delay + tween.Duration;
        }

        internal override void Startup()
        {
        }

        internal override bool HasDestroyedTarget()
        {
            foreach (var item in _items)
            {
                if (item.Value.HasDestroyedTarget())
                {
                    return true;
                }
            }

            return false;
        }

        internal override void GoTo(float position)
        {
            var sequencePosition = Duration > 0 ? Eased(Math.Min(1f, position / Duration)) * Duration : 0f;
            foreach (var item in _items.ToArray())
            {
                var tween = item.Value;
                var local = sequencePosition - item.Key - tween.Delay;
                if (tween.IsComplete || local < 0)
                {
                    continue;
                }

                tween.StartIfNeeded();
                local = Math.Min(local, tween.Duration);
                tween.GoTo(local);
                if (local >= tween.Duration || position >= Duration)
                {
                    tween.Finish();
                }
            }

            if (UpdateCallback != null)
            {
                UpdateCallback();
            }
        }
    }

    internal static class Lerp
    {
        public static float Float(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        public static int Int(int a, int b, float t)
        {
            return (int)Math.Round(a + (b - a) * (double)t);
        }

        public static UnityEngine.Vector3 Vector3(UnityEngine.Vector3 a, UnityEngine.Vector3 b, float t)
        {
            return new UnityEngine.Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }
}
