/*
 * Switches the bonus button between a disabled count down with the timer text and an enabled
 * collectable view with the bonus text. It also shows the coins animation object for two seconds.
 * As an observer of HourlyBonusData it refreshes the timer text while the count down is displayed.
 */
using System;
using System.Collections;
using SyroLio.Core;
using SyroLio.Extentions;
using SyroLio.UI;
using PokerKO.UI.Components;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Components.HourlyBonus
{
    /// <summary>
    ///     The hourly bonus button of the lobby: the time left until the next bonus, or "Bonus" when it can be
    ///     collected, and the coins that burst out when it is collected. The controller's states drive it.
    /// </summary>
    public sealed class HourlyBonusView : MGComponent, IObserver
    {
        private const float kCoinsAnimationDuration = 2f;

        [SerializeField]
        private ExtendedButton _collectButton;

        [SerializeField]
        private Text _collectText;

        [SerializeField]
        private Text _timerText;

        /// <summary>
        /// Assigned from outside; while it is null, PlayCoinsAnimation does nothing.
        /// </summary>
        public GameObject CoinsAnimation { get; set; }

        public ExtendedButton CollectButton
        {
            get { return _collectButton; }
        }

        public void ShowCountDown(TimeSpan remainingTime)
        {
            _collectButton.interactable = false;
            _collectText.gameObject.SetActive(false);
            _timerText.gameObject.SetActive(true);
            _timerText.text = remainingTime.ToTimeString();
        }

        public void ShowCollectable()
        {
            _collectButton.interactable = true;
            _timerText.gameObject.SetActive(false);
            _collectText.gameObject.SetActive(true);
            _collectText.text = AppConfig.TextsConfig.Config.LobbySceneStrings.Bonus;
        }

        public void PlayCoinsAnimation()
        {
            if (null == CoinsAnimation)
            {
                return;
            }

            // Stopping running coroutines restarts the two second hide timer on each call, so an
            // earlier hide cannot cut a new animation short.
            StopAllCoroutines();
            CoinsAnimation.SetActive(true);
            StartCoroutine(HideCoinsAnimation());
        }

        void IObserver.OnObservableChanged(Observable observable)
        {
            var data = observable as HourlyBonusData;
            // The timer text is updated only for HourlyBonusData that is not ready yet and only
            // while the timer is visible, so it never overwrites the collectable view.
            if (null != data && !data.IsBonusReady && _timerText.gameObject.activeSelf)
            {
                _timerText.text = data.RemainingTime.ToTimeString();
            }
        }

        private IEnumerator HideCoinsAnimation()
        {
            yield return new WaitForSeconds(kCoinsAnimationDuration);
            CoinsAnimation.SetActive(false);
        }
    }
}
