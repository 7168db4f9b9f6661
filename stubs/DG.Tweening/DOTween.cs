// Stand-in for DOTween's entry point (DG.Tweening.DOTween) and its update loop, driven by the engine's frames.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new ValueTweener<int>(null, () => getter(), v => setter(v), endValue, duration, Lerp.Int);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new ValueTweener<float>(null, () => getter(), v => setter(v), endValue, duration, Lerp.Float);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    // Every live tween (playing or waiting for Play); each frame the playing ones advance by the frame's time.
    internal static class TweenManager
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static bool _subscribed;
        private static GameObject _worldMarker;

        public static void Add(Tween tween)
        {
            if (!_subscribed)
            {
                _subscribed = true;
                Player.Updated += Update;
            }

            CheckWorld();
            _tweens.Add(tween);
        }

        // As DOTween's own "[DOTween]" object: when the engine's world is reset it goes, and so do the tweens of that world.
        private static void CheckWorld()
        {
            if (_worldMarker != null)
            {
                return;
            }

            if (!ReferenceEquals(_worldMarker, null))
            {
                foreach (var tween in _tweens)
                {
                    tween.IsKilled = true;
                }

                _tweens.Clear();
            }

            _worldMarker = new GameObject("[DOTween]");
            _worldMarker.SetActive(false);
            UnityEngine.Object.DontDestroyOnLoad(_worldMarker);
        }

        public static void Remove(Tween tween)
        {
            _tweens.Remove(tween);
        }

        public static int Kill(object target, bool complete)
        {
            var killed = 0;
            foreach (var tween in _tweens.ToArray())
            {
                if (!tween.IsKilled && ReferenceEquals(tween.Target, target))
                {
                    tween.Terminate(complete);
                    killed++;
                }
            }

            return killed;
        }

        private static void Update()
        {
            CheckWorld();
            var deltaTime = Time.deltaTime;
            foreach (var tween in _tweens.ToArray())
            {
                // As DOTween's safe mode: a tween whose target was destroyed is dropped silently.
                if (tween.HasDestroyedTarget())
                {
                    tween.IsKilled = true;
                    Remove(tween);
                }
                else if (tween.IsPlaying && !tween.IsKilled)
                {
                    try
                    {
                        tween.Step(deltaTime);
                    }
                    catch (Exception e)
                    {
                        // As DOTween's safe mode: an error in one tween's callback stops that tween only.
                        Debug.LogException(e);
                        tween.IsKilled = true;
                        Remove(tween);
                    }
                }
            }
        }
    }
}
