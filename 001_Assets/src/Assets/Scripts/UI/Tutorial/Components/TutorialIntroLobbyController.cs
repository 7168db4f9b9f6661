/*
 * Popup shown in the lobby at the start of the tutorial; it fills two text lines from the tutorial
 * strings and plays the window sound when opened and when closed.
 */
using SyroLio.Core;
using PokerKO.UI.Components;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Tutorial.Components
{
    public sealed class TutorialIntroLobbyController : PopUpWindowController
    {
        [SerializeField] private Text _firstLine;
        [SerializeField] private Text _secondLine;

        protected override void OnStart()
        {
            base.OnStart();

            _firstLine.text = AppConfig.TextsConfig.Config.TutorialStrings.StartTutorialLobbyScreenFirstLine;
            _secondLine.text = AppConfig.TextsConfig.Config.TutorialStrings.StartTutorialLobbyScreenSecondLine;
        }

        protected override void OnPopUpStart(params object[] args)
        {
            base.OnPopUpStart(args);
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
        }

        protected override void OnClosed()
        {
            base.OnClosed();
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
        }

        /// <summary>
        /// Empty override that does not call the base, so the Android back button has no effect on
        /// this popup.
        /// </summary>
        protected override void OnAndroidBackButtonDown()
        {
        }
    }
}
