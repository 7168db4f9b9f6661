/*
 * Shows a tutorial text with a set of arrows that grow from 142 to 228 in height over half a
 * second, and reveals the close button only once that growth ends. OnStart fills the text, resets
 * every arrow to the minimum height, hides the button, subscribes to its click and starts the
 * tween. Each frame of the tween writes the shared height to all arrows. A click raises Closed.
 * OnReleaseResources removes the click listener and kills the tween.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using SyroLio.UI;
using PokerKO.UI.Components;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Tutorial.Components
{
    public sealed class TutorialOppositeHandsMessageController : MGComponent
    {
        [SerializeField] private Text _text;
        [SerializeField] private List<RectTransform> _arrows;
        [SerializeField] private ExtendedButton _closeButton;

        private const float kArrowTweenDuration = .5f;
        private const float kMinArrowHeight = 142;
        private const float kMaxArrowHeight = 228;

        /// <summary>
        /// Kept so OnReleaseResources can kill the tween if the component is released before the
        /// growth finishes.
        /// </summary>
        private Tweener _arrowsTweener;

        public event Action Closed;

        protected override void OnStart()
        {
            base.OnStart();

            _text.text = AppConfig.TextsConfig.Config.TutorialStrings.OppositeHands;

            foreach (RectTransform arrow in _arrows)
            {
                arrow.sizeDelta = new Vector2(arrow.sizeDelta.x, kMinArrowHeight);
            }

            // The button stays hidden until OnAnimatedArrowsComplete runs, so the message cannot
            // be closed while the arrows are still growing.
            _closeButton.gameObject.SetActive(false);

            _closeButton.PointerClick.AddListener(OnClosedClicked);

            AnimateArrows();
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            _closeButton.PointerClick.RemoveListener(OnClosedClicked);

            // The tweener is null if the release happens before AnimateArrows has run.
            if (null != _arrowsTweener)
            {
                _arrowsTweener.Kill();
            }
        }

        private void AnimateArrows()
        {
            // Reads the start height from the first arrow, so the list must hold at least one
            // arrow. OnStart has just set it to 142, so the tween runs from 142 to 228.
            float arrowsHeight = _arrows[0].sizeDelta.y;

            // The getter and setter share the local arrowsHeight. The tween only moves this
            // number, and OnUpdate copies it onto every arrow's sizeDelta.y while keeping each
            // arrow's width.
            _arrowsTweener = DOTween.To(() =>
            {
                return arrowsHeight;
            }, x =>
            {
                arrowsHeight = x;
            }, kMaxArrowHeight, kArrowTweenDuration)
            .Play()
            .OnUpdate(() =>
            {
                OnAnimatedArrowsUpdate(arrowsHeight);
            }).OnComplete(OnAnimatedArrowsComplete);
        }

        private void OnAnimatedArrowsUpdate(float arrowsHeight)
        {
            foreach (RectTransform arrow in _arrows)
            {
                arrow.sizeDelta = new Vector2(arrow.sizeDelta.x, arrowsHeight);
            }
        }

        private void OnAnimatedArrowsComplete()
        {
            _closeButton.gameObject.SetActive(true);
        }

        private void OnClosedClicked()
        {
            ActionUtils.SafeInvoke(Closed);
        }
    }
}
