/*
 * Draws a turn timer around an avatar: a radial fill mask, a dot that travels on a circle, and a
 * tint that moves from green through yellow to red as time runs out. Callers show it with
 * StartTimer and feed the remaining fraction to SetCurrentTimerPercentage. StopTimer hides it,
 * resets it to a full timer and re-arms the low-time warning. The dot's radius is measured once on
 * start from its initial distance to the rotation center.
 */
using System.Linq;
using System;

using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using SyroLio.UI;
using SyroLio.Core;

namespace PokerKO.UI.Components
{
    public class AvatarTimerController : MGComponent
    {
        #region Operations
        protected override void OnStart()
        {
            base.OnStart();
            _avatarTimerDotMovementRadius = Vector3.Distance(_avatarTimerDot.localPosition,
                                                             _dotRotationCenter.localPosition);
            StopTimer();
        }
        
        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            _avatarTimerMask.transform.DOKill();
            _timerCanvasGroup.DOKill();
        }

        public void StartTimer()
        {
            _timerCanvasGroup.DOKill();
            _timerCanvasGroup.alpha = 1f;
            _avatarTimerMask.gameObject.SetActive(true);
            _avatarTimerDot.gameObject.SetActive(true);
        }

        public void SetCurrentTimerPercentage(float percentage)
        {
            // percentage is the fraction remaining: 1 leaves the fill at 0, and 0 fills it
            // completely.
            _avatarTimerMask.fillAmount = 1f - percentage;

            //Clock rotates from 12 loclocky, that's why additional 90 is required, other calculations are pythagorean
            var angleInDegree = percentage * 360 + 90;
            var angleInRad = angleInDegree * Mathf.Deg2Rad;

            var position = _dotRotationCenter.localPosition;
            float x = _avatarTimerDotMovementRadius * (float)System.Math.Cos(angleInRad) +
                      position.x;
            float y = _avatarTimerDotMovementRadius * (float)System.Math.Sin(angleInRad) +
                      position.y;

            _avatarTimerDot.transform.localPosition =  new Vector2(x, y);
            _avatarTimerDot.transform.localPosition = new Vector2(x, y); 

            //Update Timer Circle Color State Green-(Yellow)-Red
            SetColor(percentage);

            // The warning sound plays once per timer run, the first time the fraction drops below
            // 0.2.
            if (percentage < kWarningTimePercentage && !_fadingStarted)
            {                                
                MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.LowTimeWarning);
                _fadingStarted = true;
                StartWarningFading();
            }
        }

        public virtual void SetCurrentTimerPercentage(float percentage, string turnTimerString)
        {
            SetCurrentTimerPercentage(percentage);
        }

        public virtual void StopTimer()
        {
            _timerCanvasGroup.DOKill();
            _timerCanvasGroup.alpha = 1f;
            _avatarTimerMask.gameObject.SetActive(false);
            _avatarTimerDot.gameObject.SetActive(false);
            // Resets fill, dot and color to a full timer, which is above the warning threshold,
            // before the warning flag is cleared.
            SetCurrentTimerPercentage(1f);

            _fadingStarted = false;
        }

        #endregion

        /// <summary>
        /// Example: 0.75 gives red 0.5 and green 1, 0.5 gives pure yellow, and 0.25 gives red 1 and
        /// green 0.5; alpha stays at 0.47.
        /// </summary>
        private void SetColor(float percentage)
        {
            Color newColor;
            
            if (percentage > 0.5f)
            {
                newColor = new Color(2 * (1 - percentage), 1, 0, kTimerColorAlpha);
            }
            else
            {
                newColor = new Color(1, 2* percentage, 0, kTimerColorAlpha);
            }

            _avatarTimerImage.color = newColor;
        }

        private void StartWarningFading()
        {
            
        }

        #region Constants

        private const float kTimerColorAlpha = 0.47f;

        private const float kWarningFadeDuration = 0.65f;
        private const float kWarningTimePercentage = 0.2f;
        #endregion

        #region Fields

        [SerializeField]
        protected CanvasGroup _timerCanvasGroup = null;

        [SerializeField]
        protected Image _avatarTimerMask = null;

        [SerializeField]
        protected Image _avatarTimerImage = null;

        [SerializeField]
        protected Transform _avatarTimerDot = null;

        [SerializeField]
        protected Transform _dotRotationCenter = null;

        private float _avatarTimerDotMovementRadius;

        protected bool _fadingStarted = false;

        #endregion
    }
}
