/*
 * Popup that invites the player to a survey. Its texts come from the lobby strings config, and the
 * start button opens SurveyUrl. Both the start and close buttons end by calling the base
 * OnAndroidBackButtonDown. Opening and closing play the window sound, and the close button also
 * plays a tap sound. The listeners added in OnStart are removed in OnReleaseResources.
 */
using PokerKO.UI.Components;
using UnityEngine;
using UnityEngine.UI;

using SyroLio.Core;

namespace PokerKO.UI.Lobby.Components
{
	public sealed class SurveyWindowController : PopUpWindowController
	{
		#region Inspector Fields

		[SerializeField]
		private TextedButton _startButton;

		[SerializeField]
		private ExtendedButton _closeButton;

		[SerializeField]
		private Text _firstLine;

		[SerializeField]
		private Text _secondLine;

        #endregion

        #region PopUpWindowController Implementation

        protected override void OnStart()
		{
			base.OnStart();
			_startButton.Button.PointerClick.AddListener(OnStartClicked);
			_closeButton.PointerClick.AddListener(OnCloseButtonClicked);

			_firstLine.text = AppConfig.TextsConfig.Config.LobbySceneStrings.SurveyWindowFirstLine;
			_secondLine.text = AppConfig.TextsConfig.Config.LobbySceneStrings.SurveyWindowSecondLine;
			_startButton.Text.text = AppConfig.TextsConfig.Config.LobbySceneStrings.SurveyWindowButton;
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			_closeButton.PointerClick.RemoveAllListeners();
			_startButton.Button.PointerClick.RemoveAllListeners();
		}

        #endregion

        #region Callbacks

        void OnStartClicked()
        {
			Application.OpenURL(AppConfig.TextsConfig.Config.LobbySceneStrings.SurveyUrl);
			// After opening the URL, the window takes the same path as a back-button press.
			OnAndroidBackButtonDown();
        }

		protected override void OnPopUpStart(object[] args)
		{
			base.OnPopUpStart(args);
			MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);

		}

		protected override void OnClosed()
		{
			base.OnClosed();
			MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
		}
        
		private void OnCloseButtonClicked()
		{
			// The tap sound plays before the back-button path runs.
			MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ButtonTap, false);
			OnAndroidBackButtonDown();
		}

        # endregion
    }
}
