/*
 * Base class for the tournament scene states: it supplies a shared progress bar timer and tears it
 * down when a state releases its resources.
 */
using System;
using DG.Tweening;

namespace PokerKO.UI.Tournament.States
{
    public abstract class TournamentState : UIPokerKOState<TournamentSceneController>
    {
        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            // DOTween's DOKill stops the tween without completing it, so a pending onComplete does
            // not run, which ends looping timers.
            Controller.View.ProgressSlider.DOKill();
            if (null != Controller.View.ProgressPanel)
            {
                Controller.View.ProgressPanel.SetActive(false);
            }
        }

        /// <summary>
        /// The slider runs from 0 to duration and is tweened linearly over duration seconds, so its
        /// value equals the elapsed seconds; with a duration of 30 it reads 15 after 15 seconds.
        /// </summary>
        protected void DoProgressTimer(string text, float duration, Action onComplete = null)
        {
            Controller.View.ProgressText.text = text;

            Controller.View.ProgressSlider.minValue = 0;
            Controller.View.ProgressSlider.maxValue = duration;
            Controller.View.ProgressSlider.value = 0;
            Controller.View.ProgressPanel.SetActive(true);
            Controller.View.ProgressSlider.DOValue(duration, duration)
                .Play().SetEase(Ease.Linear)
                .OnComplete(() => { onComplete.SafeInvoke(); });
        }
    }
}
