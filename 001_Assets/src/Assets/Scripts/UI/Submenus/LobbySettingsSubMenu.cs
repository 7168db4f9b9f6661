/*
 * Drives the lobby settings pop-up: it binds localized captions and click handlers once in OnStart
 * and unbinds them in OnReleaseResources, reads two availability flags on each open, and mirrors
 * the GameSettings model into the toggles and button states. The How-to-play and Settings buttons
 * each toggle one value of _currentState, and ApplyPanelChanges turns that value into panel
 * height, panel offset, drop-down icons and panel visibility. Logout runs through a verification
 * pop-up whose Closed event clears the social login state. The tutorial button starts a server
 * operation and races a GameCreated event against a five-second timeout.
 */
using System.Collections.Generic;
using Facebook.Unity;
using SyroLio.Core;
using SyroLio.Net.Mail;
using SyroLio.UI;
using PokerKO.Components.AmazonAnalytics;
using PokerKO.Components.FirebaseAnalytics;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages;
using PokerKO.UI.Components;
using PokerKO.UI.Game;
using PokerKO.UI.Lobby.Submenus;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Submenus
{
    public sealed class LobbySettingsSubMenu : PopUpWindowControllerWithModel<GameSettings>
    {
        /// <summary>
        /// Each Y delta is half of its panel's growth over the compact height: 857 − 642 = 215 and
        /// 215 / 2 = 107.5; 808 − 642 = 166 and 166 / 2 = 83.
        /// </summary>
        private const float kSettingsMainPanelYDelta = 107.5f;
        private const float kHowToPlayMainPanelYDelta = 83f;
        private const float kCompactMainPanelHeight = 642f;
        private const float kSettingsMainPanelHeight = 857f;
        private const float kHowToPlayPanelHeight = 808f;

        /// <summary>
        /// Z rotation given to the drop-down arrow of the open section; closed sections use
        /// Vector3.zero.
        /// </summary>
        private readonly Vector3 _rotatedDropDownButtonAngle = new Vector3(0, 0, -90);
        private readonly Vector2 _topAnchorPreset = new Vector2(0.5f, 1f);
        private readonly Vector2 _bottomAnchorPreset = new Vector2(0.5f, 0f);
        private readonly Vector2 _centerAnchorPreset = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// Panel position saved in OnStart after re-anchoring; every layout in
        /// UpdateMainPanelTransform is an offset from this value.
        /// </summary>
        private Vector3 _initialMainPanelPosition;

        [SerializeField] private Image _settingsDropDownBackgroundIcon;
        [SerializeField] private Image _howToPlayDropDownBackgroundIcon;
        [SerializeField] private Transform _settingsDropDownIcon;
        [SerializeField] private Transform _howToPlayDropDownIcon;
        [SerializeField] private RectTransform _mainPanel;
        [SerializeField] private GameObject _settingsDropDownPanel;
        [SerializeField] private GameObject _howToPlayDropDownPanel;
        [SerializeField] private TextedButton _rateUsButton;
        [SerializeField] private TextedButton _supportButton;
        [SerializeField] private TextedButton _howToPlayButton;
        [SerializeField] private TextedButton _settingsButton;
        [SerializeField] private TextedButton _aboutButton;
        [SerializeField] private TextedButton _tosButton;
        [SerializeField] private TextedButton _tutorialButton;
        [SerializeField] private TextedButton _handRankSubMenu;
        [SerializeField] private TextedButton _logoutButton;
        [SerializeField] private ExtendedButton _closeButton;
        [SerializeField] private Toggle _soundToggle;
        [SerializeField] private Toggle _vibrateToggle;
        [SerializeField] private Text _soundToggleCaptionText;
        [SerializeField] private Text _soundToggleText;
        [SerializeField] private Text _vibrateToggleCaptionText;
        [SerializeField] private Text _vibrateToggleText;

        private bool _isLogoutAvailable;
        private bool _isTutorialAvailable;

        /// <summary>
        /// Holds at most one open section; None means both drop-downs are collapsed and the panel
        /// is compact.
        /// </summary>
        private SettingsState _currentState = SettingsState.None;

        /// <summary>
        /// Only the logout verification pop-up is stored here, so OnClosed can close it together
        /// with this window.
        /// </summary>
        private PopUpWindowController _activeWindow;

        /// <summary>
        /// Set by OnGameCreated so that a later OnJoinTimedOut call returns without undoing the
        /// tutorial start.
        /// </summary>
        private bool _gameWasCreated;

        /// <summary>
        /// Cast with "as", so this is null if the settings button is not laid out by a
        /// RectTransform.
        /// </summary>
        private RectTransform _settingsButtonTransform
        {
            get { return _settingsButton.transform as RectTransform; }
        }

        /// <summary>
        /// Reset to false on every open and set to true only after a confirmed logout, before Close
        /// runs, so code reacting to the close can read it.
        /// </summary>
        public bool LogoutWasTriggered { get; private set; }

        #region Virtual methods

        /// <summary>
        /// Re-anchors the main panel to the centre and then writes back its saved local position,
        /// so the switch of anchors does not move it on screen and later size changes work from the
        /// centre anchor.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            _initialMainPanelPosition = _mainPanel.localPosition;
            _mainPanel.anchorMin = _centerAnchorPreset;
            _mainPanel.anchorMax = _centerAnchorPreset;
            _mainPanel.localPosition = _initialMainPanelPosition;

            _howToPlayButton.Button.PointerClick.AddListener(OnHowToPlayClicked);
            _settingsButton.Button.PointerClick.AddListener(OnSettingsClicked);
            _rateUsButton.Button.PointerClick.AddListener(OnRateUsClicked);
            _aboutButton.Button.PointerClick.AddListener(OnAboutUsClicked);
            _tosButton.Button.PointerClick.AddListener(OnTosClicked);
            _supportButton.Button.PointerClick.AddListener(OnSupportClicked);
            _vibrateToggle.onValueChanged.AddListener(OnVibrateToggleClicked);
            _soundToggle.onValueChanged.AddListener(OnSoundToggleClicked);
            _handRankSubMenu.Button.PointerClick.AddListener(OnHandRankSubMenuSelected);
            _closeButton.PointerClick.AddListener(Close);
            _logoutButton.Button.PointerClick.AddListener(OnLogoutButtonClicked);
            _tutorialButton.Button.PointerClick.AddListener(OnTutorialButtonClicked);

            _rateUsButton.Text.text = AppConfig.TextsConfig.Config.SettingsStrings.RateUs;
            _supportButton.Text.text = AppConfig.TextsConfig.Config.SettingsStrings.Support;
            _howToPlayButton.Text.text = AppConfig.TextsConfig.Config.SettingsStrings.HowToPlay;
            _settingsButton.Text.text = AppConfig.TextsConfig.Config.SettingsStrings.Settings;
            _aboutButton.Text.text = AppConfig.TextsConfig.Config.SettingsStrings.About;
            _tosButton.Text.text = AppConfig.TextsConfig.Config.SettingsStrings.TermsOfService;
            _tutorialButton.Text.text = AppConfig.TextsConfig.Config.SettingsStrings.Tutorial;
            _handRankSubMenu.Text.text = AppConfig.TextsConfig.Config.SettingsStrings.HandRanks;
            _logoutButton.Text.text = AppConfig.TextsConfig.Config.SettingsStrings.Logout;
            _soundToggleCaptionText.text = AppConfig.TextsConfig.Config.SettingsStrings.Sound;
            _vibrateToggleCaptionText.text = AppConfig.TextsConfig.Config.SettingsStrings.Vibrate;
        }

        /// <summary>
        /// Removes every listener bound in OnStart, and also the GameCreated handler in case a
        /// tutorial start is still waiting when the window is released.
        /// </summary>
        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            _howToPlayButton.Button.PointerClick.RemoveAllListeners();
            _settingsButton.Button.PointerClick.RemoveAllListeners();
            _rateUsButton.Button.PointerClick.RemoveAllListeners();
            _aboutButton.Button.PointerClick.RemoveAllListeners();
            _tosButton.Button.PointerClick.RemoveAllListeners();
            _supportButton.Button.PointerClick.RemoveAllListeners();
            _vibrateToggle.onValueChanged.RemoveAllListeners();
            _soundToggle.onValueChanged.RemoveAllListeners();
            _handRankSubMenu.Button.PointerClick.RemoveAllListeners();
            _closeButton.PointerClick.RemoveAllListeners();
            _logoutButton.Button.PointerClick.RemoveAllListeners();
            _tutorialButton.Button.PointerClick.RemoveAllListeners();

            PokerApp.Instance.GameCreated -= OnGameCreated;
        }

        /// <summary>
        /// args must carry two bools, logout availability then tutorial availability; fewer items
        /// throw IndexOutOfRangeException and other types throw InvalidCastException.
        /// </summary>
        protected override void OnPopUpStart(object[] args)
        {
            base.OnPopUpStart(args);

            _isLogoutAvailable = (bool)args[0];
            _isTutorialAvailable = (bool)args[1];
            LogoutWasTriggered = false;

            SoundManager.Instance.PlayEffect(SoundEffect.WindowOpenClosed);
        }

        /// <summary>
        /// Closing collapses any open section and applies the compact layout, so the next open
        /// starts folded; a logout confirmation still showing is closed as well.
        /// </summary>
        protected override void OnClosed()
        {
            base.OnClosed();

            SoundManager.Instance.PlayEffect(SoundEffect.WindowOpenClosed);

            if (null != _activeWindow)
            {
                _activeWindow.Close();
            }

            _currentState = SettingsState.None;
            ApplyPanelChanges(false);
        }

        /// <summary>
        /// Logout is enabled only when the model reports a logged-in player and the opener allowed
        /// it. Setting Toggle.isOn to a different value raises onValueChanged, which reaches the
        /// toggle handlers below.
        /// </summary>
        protected override void OnPopUpWindowModelChanged(GameSettings model)
        {
            _soundToggle.isOn = model.SoundOn;
            _vibrateToggle.isOn = model.VibrationOn;
            _logoutButton.Button.interactable = model.IsLoggedIn && _isLogoutAvailable;
            _tutorialButton.Button.interactable = _isTutorialAvailable;

            _soundToggleText.text = model.SoundOn
                ? AppConfig.TextsConfig.Config.SettingsStrings.On
                : AppConfig.TextsConfig.Config.SettingsStrings.Off;

            _vibrateToggleText.text = model.VibrationOn
                ? AppConfig.TextsConfig.Config.SettingsStrings.On
                : AppConfig.TextsConfig.Config.SettingsStrings.Off;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Fills a support mail from config: recipient, subject and a body list that starts with an
        /// empty entry, followed by the app version, OS, device model and system language lines.
        /// </summary>
        private void OnSupportClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);

            string destinationAddress = AppConfig.TextsConfig.Config.SettingsStrings.SupportEmail;
            string supportMessage = AppConfig.TextsConfig.Config.SettingsStrings.SupportSubject;
            string supportApplicationVersion =
                string.Format(AppConfig.TextsConfig.Config.SettingsStrings.SupportAppVersionFormat,
                    AppConfig.ClienVersion);
            string supportOs = SystemInfo.operatingSystem;
            string supportDeviceModel = string.Format(AppConfig.TextsConfig.Config.SettingsStrings.SupportDeviceModel,
                SystemInfo.deviceModel);
            string supportLanguage = string.Format(AppConfig.TextsConfig.Config.SettingsStrings.SupportDeviceLanguage,
                Application.systemLanguage);

            MonoCommand.ExecuteOn<SendMailCommand>(gameObject, new SendMailCommandParams(destinationAddress, supportMessage,
                new List<string>
                {
                    string.Empty,
                    supportApplicationVersion,
                    supportOs,
                    supportDeviceModel,
                    supportLanguage
                }));
        }

        /// <summary>
        /// The rate prompt opens as a sub-overlay on this window's canvas with an empty title.
        /// </summary>
        private void OnRateUsClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);

            var model = new VerificationWindowParams(string.Empty, AppConfig.TextsConfig.Config.RateUsStrings.Description,
                AppConfig.TextsConfig.Config.RateUsStrings.ConfirmButton, AppConfig.TextsConfig.Config.RateUsStrings.CancelButton);

            PopUpController.Instance.CreateSubOverlayWindow<RateUsWindowController>(ThisCanvas, model);
        }

        /// <summary>
        /// Unsubscribes first so the handler runs once per verification window; a cancelled dialog
        /// changes nothing else.
        /// </summary>
        private void OnLogoutVerificationWindowClosed(PopUpWindowController obj)
        {
            var window = (VerificationWindowController)obj;

            obj.Closed -= OnLogoutVerificationWindowClosed;

            if (window.Result.IsConfirmed)
            {
                // The SDK logout is called only when the SDK is both initialized and logged in;
                // the local friend list and player ID are cleared in every confirmed case.
                if (FB.IsInitialized && FB.IsLoggedIn)
                {
                    FB.LogOut();
                }

                AppModel.Instance.FacebookFriendList.ClearFriends();
                AppModel.Instance.PlayerFBID = null;
                AppModel.Instance.SetChanged();
                // Flags this window's own model as changed as well as the app model, so settings
                // views can refresh the logout button.
                Model.SetChanged();

                LogoutWasTriggered = true;

                Close();

                // Both analytics events are sent after Close, once the logout has been applied.
                AmazonAnalyticsController.Instance.FacebookLogout();
                FirebaseAnalyticsController.Instance.FacebookLogout();
            }
        }

        private void OnHandRankSubMenuSelected()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            PopUpController.Instance.CreateSubOverlayWindow<HandRankInfoSubMenu>(ThisCanvas);
        }

        /// <summary>
        /// Writes the toggle value straight to the model and flags the model change.
        /// </summary>
        private void OnVibrateToggleClicked(bool arg0)
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);

            PopUpWindowModel.VibrationOn = arg0;
            PopUpWindowModel.SetChanged();
        }

        /// <summary>
        /// Sound goes through SetSoundActive instead of a plain field write like vibration.
        /// </summary>
        private void OnSoundToggleClicked(bool arg0)
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);

            PopUpWindowModel.SetSoundActive(arg0);
            PopUpWindowModel.SetChanged();
        }

        /// <summary>
        /// A second tap on an open How-to-play closes it; a tap while Settings is open switches
        /// directly to How-to-play.
        /// </summary>
        private void OnHowToPlayClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);

            _currentState = _currentState == SettingsState.HowToPlayPanel ? SettingsState.None : SettingsState.HowToPlayPanel;
            ApplyPanelChanges(false);
        }

        private void OnSettingsClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);

            _currentState = _currentState == SettingsState.SettingsPanel ? SettingsState.None : SettingsState.SettingsPanel;
            ApplyPanelChanges(true);
        }

        /// <summary>
        /// The order matters. The panel first returns to compact size, so the settings button is
        /// re-anchored from its compact-layout position; then the target layout is applied, so the
        /// re-anchored button follows the chosen edge as the panel grows. For example, a Settings
        /// tap anchors the button to the top, and growing to 857 with a 107.5 shift moves it with
        /// the top edge.
        /// </summary>
        private void ApplyPanelChanges(bool isSettingsClick)
        {
            UpdateDropDownIcons();
            UpdateMainPanelTransform(SettingsState.None);

            SetSettingsButtonAnchor(isSettingsClick);

            UpdateMainPanelTransform(_currentState);
            UpdateDropDownPanelActiveStatus();
        }

        /// <summary>
        /// The dialog is kept in _activeWindow so OnClosed can dismiss it if the settings window
        /// closes first.
        /// </summary>
        private void OnLogoutButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);

            _activeWindow = PopUpController.Instance.CreatePopUp<VerificationWindowController>(new VerificationWindowParams(
                AppConfig.TextsConfig.Config.SettingsStrings.LogoutVeririficationWindowTitle,
                AppConfig.TextsConfig.Config.SettingsStrings.LogoutVerificationWindowDescription,
                AppConfig.TextsConfig.Config.SettingsStrings.LogoutVerificationWindowOkButton,
                AppConfig.TextsConfig.Config.SettingsStrings.LogoutVerificationWindowCancelButton));

            _activeWindow.Closed += OnLogoutVerificationWindowClosed;
        }

        private void OnAboutUsClicked()
        {
            Application.OpenURL(AppConfig.StringsConfig.kAboutUsLink);
        }

        private void OnTosClicked()
        {
            Application.OpenURL(AppConfig.StringsConfig.kTosLink);
        }

        /// <summary>
        /// Marks the tutorial as not finished, blocks input, waits for GameCreated and starts a
        /// five-second timer; whichever of OnGameCreated and OnJoinTimedOut acts first decides the
        /// outcome.
        /// </summary>
        private void OnTutorialButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);

            AppModel.Instance.TutorialFinished = false;
            UIManager.ShowBlocker();
            TweenableWindow.interactable = false;
            PokerApp.Instance.GameCreated += OnGameCreated;
            PokerApp.Instance.Execute(OperationCode.QuitTutorial);

            ExecuteAfterDelay(5f, OnJoinTimedOut);
        }

        /// <summary>
        /// Runs after five seconds. If no game was created, it restores the tutorial flag, input
        /// and blocker, drops the GameCreated handler and sends Quit.
        /// </summary>
        private void OnJoinTimedOut()
        {
            if (_gameWasCreated)
            {
                return;
            }

            AppModel.Instance.TutorialFinished = true;
            TweenableWindow.interactable = true;
            UIManager.HideBlocker();
            PokerApp.Instance.GameCreated -= OnGameCreated;
            PokerApp.Instance.Execute(OperationCode.Quit);
            Debug.Log(string.Format("OnJoinTimedOut tutorial called OperationCode.Quit"));
        }

        /// <summary>
        /// Opens the play-now overlay from match settings built out of the message and
        /// unsubscribes, so only the first GameCreated is handled.
        /// </summary>
        private void OnGameCreated(GameCreatedMessage message)
        {
            _gameWasCreated = true;
            UIManager.HideBlocker();
            PokerApp.Instance.GameCreated -= OnGameCreated;
            PopUpController.Instance.CreateOverlayWindowWithModel<LobbyPlayNowSubMenu>(
                GameFactory.CreateLobbyPlayNowSubMenuModel(GameFactory.CreateMatchSettings(message), true));
        }

        /// <summary>
        /// Saves the local position before changing anchors and writes it back afterwards, so the
        /// button does not jump; only its reference edge changes.
        /// </summary>
        private void SetSettingsButtonAnchor(bool isTopAnchor)
        {
            Vector2 localPosition = _settingsButton.transform.localPosition;
            _settingsButtonTransform.anchorMin = isTopAnchor ? _topAnchorPreset : _bottomAnchorPreset;
            _settingsButtonTransform.anchorMax = isTopAnchor ? _topAnchorPreset : _bottomAnchorPreset;
            _settingsButtonTransform.localPosition = localPosition;
        }

        /// <summary>
        /// None restores the compact height and the saved position. The other states set their
        /// height and move the panel down from the saved Y, for example 857 and Y − 107.5 for
        /// Settings, while keeping its current X.
        /// </summary>
        private void UpdateMainPanelTransform(SettingsState panelType)
        {
            switch (panelType)
            {
                case SettingsState.None:
                    _mainPanel.sizeDelta = new Vector2(_mainPanel.sizeDelta.x, kCompactMainPanelHeight);
                    _mainPanel.localPosition = _initialMainPanelPosition;
                    break;
                case SettingsState.SettingsPanel:
                    _mainPanel.sizeDelta = new Vector2(_mainPanel.sizeDelta.x, kSettingsMainPanelHeight);
                    _mainPanel.localPosition = new Vector2(_mainPanel.localPosition.x,
                        _initialMainPanelPosition.y - kSettingsMainPanelYDelta);
                    break;
                case SettingsState.HowToPlayPanel:
                    _mainPanel.sizeDelta = new Vector2(_mainPanel.sizeDelta.x, kHowToPlayPanelHeight);
                    _mainPanel.localPosition = new Vector2(_mainPanel.localPosition.x,
                        _initialMainPanelPosition.y - kHowToPlayMainPanelYDelta);
                    break;
            }
        }

        /// <summary>
        /// The two drop-down panels are shown only for their own state, so at most one is active.
        /// </summary>
        private void UpdateDropDownPanelActiveStatus()
        {
            _settingsDropDownPanel.SetActive(_currentState == SettingsState.SettingsPanel);
            _howToPlayDropDownPanel.SetActive(_currentState == SettingsState.HowToPlayPanel);
        }

        /// <summary>
        /// The open section gets a white background and an arrow rotated by −90° on Z; every other
        /// section is black and unrotated.
        /// </summary>
        private void UpdateDropDownIcons()
        {
            _howToPlayDropDownBackgroundIcon.color =
                _currentState == SettingsState.HowToPlayPanel ? Color.white : Color.black;
            _settingsDropDownBackgroundIcon.color =
                _currentState == SettingsState.SettingsPanel ? Color.white : Color.black;

            _howToPlayDropDownIcon.localEulerAngles =
                _currentState == SettingsState.HowToPlayPanel ? _rotatedDropDownButtonAngle : Vector3.zero;
            _settingsDropDownIcon.localEulerAngles =
                _currentState == SettingsState.SettingsPanel ? _rotatedDropDownButtonAngle : Vector3.zero;
        }

        #endregion
    }
}
