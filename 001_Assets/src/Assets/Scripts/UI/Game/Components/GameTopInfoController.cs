/*
 * Animates the player's experience bar with two sliders kept on the same range. Applying a profile
 * sets both sliders to the current experience. AddTemporaryExperience tweens both toward a higher
 * value while a glow fades in, and the star and glow objects follow the end of the fill. Only one
 * animation runs at a time: requests that arrive meanwhile wait in a queue and are started in
 * order from the running animation's completion callback. The profile model itself is not changed
 * here.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using SyroLio.Core;
using PokerKO.Domain;
using PokerKO.UI.Components;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Game.Components
{
    public sealed class GameTopInfoController : TopInfoController
    {
        private const float kSliderValueChangeDuration = 1.5f;
        private const float kStarExplosionDuration = 0.3f;

        [SerializeField]
        private GameObject _constantStars;

        [SerializeField]
        private GameObject _updatedExperienceGlow;

        [SerializeField]
        private Slider _updatedExperienceSlider;

        [SerializeField]
        private CanvasGroup _updatedExperienceCanvasGroup;

        [SerializeField]
        private Transform _leftBorder;

        [SerializeField]
        private RectTransform _fillArea;

        [SerializeField]
        private RectTransform _flyExperiencePositionMarker;
    
        /// <summary>
        /// True from the start of an animation until its completion callback; while it is set,
        /// AddTemporaryExperience queues requests instead of starting them.
        /// </summary>
        private bool _animationActive;

        private struct TemporaryExperienceAnimation
        {
            public readonly float Amount;
            public readonly Action Callback;

            public TemporaryExperienceAnimation(float amount, Action callback)
            {
                Amount = amount;
                Callback = callback;
            }
        }

        private readonly Queue<TemporaryExperienceAnimation> _temporaryExperienceAnimationQueue = new Queue<TemporaryExperienceAnimation>();

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            // DOKill does not complete tweens by default, so an in-flight animation's completion
            // callback, and with it its onFinished, does not run after this.
            _currentExperienceSlider.DOKill();
            _updatedExperienceSlider.DOKill();
            _updatedExperienceCanvasGroup.DOKill();
        }

        protected override void OnApplyModel(PlayerProfile model)
        {
            base.OnApplyModel(model);
            if (model == null)
            {
                return;
            }
            _currentExperienceSlider.minValue = 0;
            // At max level the maximum equals the current amount, so the bar shows full. Otherwise
            // it is the threshold for the current level; for example, level 3 reads
            // ExperiencePointsForLevel[3].
            _currentExperienceSlider.maxValue = model.Stats.Level == AppConfig.ExperienceConfig.Config.MaxLevel ?
                    model.CurrentExperienceAmount : AppConfig.ExperienceConfig.Config.ExperiencePointsForLevel[model.Stats.Level];
            _currentExperienceSlider.value = model.CurrentExperienceAmount;
            _updatedExperienceSlider.minValue = _currentExperienceSlider.minValue;
            _updatedExperienceSlider.maxValue = _currentExperienceSlider.maxValue;
            _updatedExperienceSlider.value = _currentExperienceSlider.value;
        }

        public Vector3 GetExperienceMountPoint()
        {
            // The 0.0001 floor avoids a division by zero when max equals min, as at max level with
            // 0 experience.
            float range = Mathf.Max(_updatedExperienceSlider.maxValue - _updatedExperienceSlider.minValue, 0.0001f);
            float percentage = (_updatedExperienceSlider.value - _updatedExperienceSlider.minValue) / range;
            // Places the marker's centre on the fill's end, measured from the fill area's centre.
            // For example, a fill 200 wide, a marker 10 wide and a 25% value give -100 + 50 - 5 =
            // -55.
            float valuePosition = -_fillArea.sizeDelta.x / 2f + _fillArea.sizeDelta.x * percentage - _flyExperiencePositionMarker.sizeDelta.x / 2f;
            _flyExperiencePositionMarker.localPosition = new Vector3(valuePosition, 0.0f, 0.0f);
            return _flyExperiencePositionMarker.position;
        }

        public void AddTemporaryExperience(float amount, Action onFinished = null)
        {
            // At or above max level the call returns at once: nothing animates, nothing is queued,
            // and onFinished is not called.
            if (Model.Stats.Level >= AppConfig.ExperienceConfig.Config.MaxLevel)
            {
                return;
            }
           
            if (_animationActive)
            {
                _temporaryExperienceAnimationQueue.Enqueue(new TemporaryExperienceAnimation(amount, onFinished));
                return;
            }
            _animationActive = true;
            _updatedExperienceSlider.minValue = _currentExperienceSlider.minValue;
            _updatedExperienceSlider.maxValue = _currentExperienceSlider.maxValue;
            // Clamped to the level maximum; for example, value 80, max 100 and amount 30 give 100,
            // and the excess is not carried anywhere here.
            float newValue = Math.Min(_currentExperienceSlider.maxValue, _currentExperienceSlider.value + amount);
            _updatedExperienceSlider.DOValue(newValue, kSliderValueChangeDuration)
                .SetEase(Ease.Linear).Play();
            // Only this tween drives the star updates and the completion; both sliders share the
            // duration and ease, so they move together.
            _currentExperienceSlider.DOValue(newValue, kSliderValueChangeDuration)
                .SetEase(Ease.Linear).Play()
                .OnUpdate(OnCurrentExperienceUpdate)
                .OnComplete(() => OnCurrentExperienceFinished(onFinished));
            _updatedExperienceCanvasGroup.DOFade(1.0f, 0.5f).Play();
           
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ExperienceBar, false);
        }

        private void OnCurrentExperienceUpdate()
        {
            Vector3 experienceMountPoint = GetExperienceMountPoint();
            _constantStars.transform.position = experienceMountPoint;
            _updatedExperienceGlow.transform.position = experienceMountPoint;
            // Stars and glow stay hidden while the fill end is left of _leftBorder, as with a
            // nearly empty bar.
            _constantStars.SetActive(experienceMountPoint.x > _leftBorder.position.x);
            _updatedExperienceGlow.SetActive(experienceMountPoint.x > _leftBorder.position.x); 
        }

        private void OnCurrentExperienceFinished(Action onFinished)
        {
            // The flag is cleared before the callback and the dequeue, so the next queued request
            // starts at once. If onFinished itself calls AddTemporaryExperience, that call starts
            // ahead of anything still queued.
            _animationActive = false;
            _updatedExperienceCanvasGroup.DOFade(0.0f, 0.5f).Play();
            _constantStars.SetActive(false);
            onFinished.SafeInvoke();
            if (_temporaryExperienceAnimationQueue.Count > 0)
            {
                // Each completion starts at most one queued entry, which begins from the slider's
                // already-raised value, and its own completion starts the next.
                TemporaryExperienceAnimation experienceAnimation = _temporaryExperienceAnimationQueue.Dequeue();
                AddTemporaryExperience(experienceAnimation.Amount, experienceAnimation.Callback);
            }
        }
    }
}
