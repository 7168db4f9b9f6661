/*
 * Base for pop-up windows that animate their CanvasGroup in and out and close on the Android back
 * button. Init first calls OnPopUpStart, whose base version starts the opening tween and registers
 * the back handler, and then sets the window's starting scale or alpha. Close re-enables the
 * creator canvas, runs OnClosed and plays the closing tween, whose completion deactivates
 * ThisCanvas and raises Closed. With _hideMainCanvas set, the creator canvas is disabled shortly
 * after the window becomes interactive and enabled again on close, so the canvases must be set
 * before Init.
 */
namespace PokerKO.UI.Components
{
    using System;
    using DG.Tweening;
    using SyroLio.Core;
    using SyroLio.UI;
    using SyroLio.UI.Commands;
    using UnityEngine;

    public abstract class PopUpWindowController : MGComponentWithModel<Observable>
    {
        /// <summary>
        /// Closing windows shrink to, and opening ones grow from, half size.
        /// </summary>
        private const float kWindowScaleTweenAmplitude = 0.5f;
        private const float kScalingTweenTime = 0.2f;
        /// <summary>
        /// A zero duration makes every fade finish at once.
        /// </summary>
        private const float kFadingTime = 0f;

        [SerializeField]
        private CanvasGroup _tweenableWindow;
        [SerializeField]
        private bool _isScalable;
        /// <summary>
        /// When set, the canvas that opened this window is hidden while the window is shown.
        /// </summary>
        [SerializeField]
        private bool _hideMainCanvas;

        /// <summary>
        /// Raised after the closing tween, once ThisCanvas has been deactivated.
        /// </summary>
        public event Action<PopUpWindowController> Closed;

        public Canvas ThisCanvas { get; private set; }
        protected Canvas CreatorCanvas { get; private set; }
        protected CanvasGroup TweenableWindow { get { return _tweenableWindow; } }

        protected PopUpWindowController()
        {
        }

        public void SetCreatorCanvas(Canvas creatorCanvas)
        {
            this.CreatorCanvas = creatorCanvas;
        }

        public void SetCanvases(Canvas creatorCanvas, Canvas thisCanvas)
        {
            this.CreatorCanvas = creatorCanvas;
            this.ThisCanvas = thisCanvas;
        }

        public void Init(params object[] args)
        {
            this.OnPopUpStart(args);

            if (this._isScalable)
            {
                // Scalable windows open from half scale; the others start fully transparent.
                this._tweenableWindow.transform.localScale = Vector3.one * kWindowScaleTweenAmplitude;
            }
            else
            {
                this._tweenableWindow.alpha = 0f;
            }
        }

        public void Close()
        {
            // Re-enabled before the closing tween, so the screen underneath is already visible
            // while the window animates out; CloseAndDisable enables it again as well.
            if (this._hideMainCanvas && null != this.CreatorCanvas)
            {
                this.CreatorCanvas.enabled = true;
            }

            // Removes the back-button handler before the tween starts, so a back press during the
            // closing animation no longer reaches this window.
            this.OnClosed();

            if (this._isScalable)
            {
                DownscaleWindow(CloseAndDisable);
            }
            else
            {
                FadeOut(CloseAndDisable);
            }
        }

        protected virtual void OnPopUpStart(object[] args)
        {
            // Input is blocked until the opening tween completes.
            this.SetTweenGroupInteractableState(false);
            if (this._isScalable)
            {
                UpscaleWindow(() => this.SetTweenGroupInteractableState(true));
            }
            else
            {
                FadeIn(() => this.SetTweenGroupInteractableState(true));
            }

            // The handler stays registered until OnClosed or OnReleaseResources removes it.
            MonoSingleton<AndroidBackButtonController>.Instance.AddHandler(OnAndroidBackButtonDown);
        }

        protected virtual void OnAndroidBackButtonDown()
        {
            this.Close();
        }

        /// <summary>
        /// Overrides must call the base version, or the back-button handler stays registered.
        /// </summary>
        protected virtual void OnClosed()
        {
            MonoSingleton<AndroidBackButtonController>.Instance.RemoveHandler(OnAndroidBackButtonDown);
        }

        protected override void OnModelChanged(Observable model)
        {
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            // Covers a window that is destroyed without going through Close.
            MonoSingleton<AndroidBackButtonController>.Instance.RemoveHandler(OnAndroidBackButtonDown);
        }

        /// <summary>
        /// Runs the action after the given number of seconds on a TimeCommand bound to this game
        /// object; the returned command lets callers track it.
        /// </summary>
        protected StateCommand ExecuteAfterDelay(float delay, Action action)
        {
            var command = MonoCommand.ExecuteOn<TimeCommand>(this.gameObject, delay);
            command.AsyncToken.AddResponder(new Responder<StateCommand>(
                c => OnWaitTimeFinished(c, action)));

            return command;
        }

        private void OnWaitTimeFinished(StateCommand command, Action action)
        {
            // The action is skipped when the command did not finish with success.
            if (!command.FinishedWithSuccess)
            {
                return;
            }

            // The action is also skipped if this object was destroyed or deactivated during the
            // wait, for example when the window was closed.
            if (this.gameObject != null && this.gameObject.activeSelf)
            {
                action.SafeInvoke();
            }
        }

        private void SetTweenGroupInteractableState(bool isInteractable)
        {
            _tweenableWindow.interactable = !isInteractable;
            _tweenableWindow.interactable = isInteractable;

            if (isInteractable && this._hideMainCanvas && null != this.CreatorCanvas)
            {
                // Hides the creator canvas half a second after the window becomes interactive.
                this.ExecuteAfterDelay(0.5f, () => this.CreatorCanvas.enabled = false);
            }
        }

        private void FadeIn(Action completeCallback)
        {
            _tweenableWindow.DOFade(1f, kFadingTime)
                .OnComplete(() => completeCallback.SafeInvoke())
                .SetEase(Ease.Linear)
                .Play();
        }

        private void FadeOut(Action completeCallback)
        {
            _tweenableWindow.DOFade(0, kFadingTime)
                .OnComplete(() => completeCallback.SafeInvoke())
                .SetEase(Ease.Linear)
                .Play();
        }

        private void UpscaleWindow(Action completeCallback)
        {
            // Scalable windows also fade in, with no callback; only the scale tween reports
            // completion.
            FadeIn(null);

            _tweenableWindow.transform.DOScale(1, kScalingTweenTime)
                .OnComplete(() => completeCallback.SafeInvoke())
                .SetEase(Ease.OutSine)
                .Play();
        }

        private void DownscaleWindow(Action completeCallback)
        {
            _tweenableWindow.transform.DOScale(kWindowScaleTweenAmplitude, kScalingTweenTime)
                .OnComplete(() => completeCallback.SafeInvoke())
                .SetEase(Ease.OutSine)
                .Play();
        }

        private void CloseAndDisable()
        {
            // ThisCanvas must have been set through SetCanvases before the window closes.
            this.ThisCanvas.gameObject.SetActive(false);
            this.Closed.SafeInvoke(this);

            if (this._hideMainCanvas && null != this.CreatorCanvas)
            {
                this.CreatorCanvas.enabled = true;
            }
        }
    }
}
