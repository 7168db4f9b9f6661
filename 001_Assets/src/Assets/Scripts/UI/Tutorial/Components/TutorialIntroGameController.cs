/*
 * Popup that opens the tutorial game. It sets its captions from the tutorial strings and, once
 * shown, schedules an automatic close after 19 seconds. Pressing start or the Android back button
 * reports the click to both analytics controllers and closes the window. The same sound plays on
 * open and on close.
 */
using SyroLio.Core;
using SyroLio.UI.Atlas;
using PokerKO.Components.AmazonAnalytics;
using PokerKO.Components.FirebaseAnalytics;
using PokerKO.UI.Components;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Tutorial.Components
{
    public sealed class TutorialIntroGameController : PopUpWindowController
    {
        private const float kWaitTimeBeforeAutoStart = 19f;

        [SerializeField] private TextedButton _startButton;
        [SerializeField] private Text _title;
        [SerializeField] private Text _firstLine;
        [SerializeField] private Text _secondLine;

        /// <summary>
        /// Set by OnStartClicked so the delayed OnTimedOut does not call Close on a window the
        /// player already closed.
        /// </summary>
        private bool _alreadyStarted;

        protected override void OnStart()
        {
            base.OnStart();
            _startButton.Button.PointerClick.AddListener(OnStartClicked);

            _title.text = AppConfig.TextsConfig.Config.TutorialStrings.StartTutorialWindowCaption;
            _startButton.Text.text = AppConfig.TextsConfig.Config.TutorialStrings.StartTutorialButton;
            _firstLine.text = AppConfig.TextsConfig.Config.TutorialStrings.StartTutorialGameScreenFirstLine;
            _secondLine.text = AppConfig.TextsConfig.Config.TutorialStrings.StartTutorialGameScreenSecondLine;
        }

        protected override void OnPopUpStart(params object[] args)
        {
            base.OnPopUpStart(args);
            // The countdown starts when the popup is shown, not when the component starts.
            ExecuteAfterDelay(kWaitTimeBeforeAutoStart, OnTimedOut);
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
        }

        protected override void OnClosed()
        {
            base.OnClosed();
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            // Clears every click listener, including the one added in OnStart.
            _startButton.Button.PointerClick.RemoveAllListeners();
        }

        private void OnTimedOut()
        {
            if (!_alreadyStarted)
            {
                Close();
            }
        }

        private void OnStartClicked()
        {
            MonoSingleton<AmazonAnalyticsController>.Instance.TutorialStartButtonClicked();
            MonoSingleton<FirebaseAnalyticsController>.Instance.TutorialStartButtonClicked();
            _alreadyStarted = true;
            Close();
        }

        /// <summary>
        /// The back button counts as pressing start, including the analytics calls.
        /// </summary>
        protected override void OnAndroidBackButtonDown()
        {
            OnStartClicked();
        }
    }
}
