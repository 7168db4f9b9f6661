/*
 * Popup that lists the benefits of connecting Facebook and runs a login with public profile,
 * friends and email read permissions. On success it reports the login to three analytics services,
 * stores the command result as the player's Facebook ID and closes. On failure it re-enables the
 * login button, and the exit button closes the window without logging in.
 */
using SyroLio.Core;
using SyroLio.Net.Facebook;
using SyroLio.Net.Facebook.Commands;
using PokerKO.Components.AdjustAnalytics;
using PokerKO.Components.AmazonAnalytics;
using PokerKO.Components.FirebaseAnalytics;
using PokerKO.Domain;
using PokerKO.UI.Components;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Components
{
    public sealed class FacebookConnectWindowController : PopUpWindowController
    {
        [SerializeField]
        private ExtendedButton _loginButton;
        [SerializeField]
        private ExtendedButton _exitButton;
        [SerializeField]
        private Text _mainWindowCaption;
        [SerializeField]
        private Text _additionalChipsCaption;
        [SerializeField]
        private Text _dailyBonusCaption;
        [SerializeField]
        private Text _giftsCaption;
        [SerializeField]
        private Text _challengeCaption;
        [SerializeField]
        private Text _mainCaption;

        protected override void OnStart()
        {
            base.OnStart();
            _mainWindowCaption.text = AppConfig.TextsConfig.Config.FacebookConnectStrings.Caption;
            // The "N0" format prints the chip quantity with group separators and no decimals, e.g.
            // 5000 becomes "5,000" in an English culture.
            _additionalChipsCaption.text = string.Format(AppConfig.TextsConfig.Config.FacebookConnectStrings.AdditionalChips, AppConfig.GameConfig.ChipsForFacebookQuantity.ToString("N0"));
            _dailyBonusCaption.text = AppConfig.TextsConfig.Config.FacebookConnectStrings.HigherDailyBonus;
            _giftsCaption.text = AppConfig.TextsConfig.Config.FacebookConnectStrings.FriendGifts;
            _challengeCaption.text = AppConfig.TextsConfig.Config.FacebookConnectStrings.FriendChallenge;
            _mainCaption.text = AppConfig.TextsConfig.Config.FacebookConnectStrings.BenefitsText;
            // The exit listener is added once at start, while the login listener is added on every
            // popup start; OnReleaseResources clears both.
            _exitButton.PointerClick.AddListener(Close);
        }

        protected override void OnPopUpStart(object[] args)
        {
            base.OnPopUpStart(args);
            _loginButton.PointerClick.AddListener(OnLoginButtonClicked);
            SoundManager.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
        }

        protected override void OnClosed()
        {
            base.OnClosed();
            SoundManager.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _loginButton.PointerClick.RemoveAllListeners();
            _exitButton.PointerClick.RemoveAllListeners();
        }

        private void OnLoginButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            // The listener is removed before the login call so repeated taps cannot start several
            // logins. OnLoginFailed adds it back; on success the window closes instead.
            _loginButton.PointerClick.RemoveAllListeners();
            FacebookController.Instance.Login(new LoginParams(new ReadPermissions[] { ReadPermissions.PublicProfile, ReadPermissions.UserFriends, ReadPermissions.Email })).AddResponder(new Responder<FacebookLoginCommand>(OnLoginSuccess, OnLoginFailed));
        }

        private void OnLoginSuccess(FacebookLoginCommand command)
        {
            AmazonAnalyticsController.Instance.FacebookConnect();
            FirebaseAnalyticsController.Instance.FacebookConnect();
            AdjustAnalyticsController.Instance.FacebookLogin();
            // The login command's result is stored as the player's Facebook ID, and SetChanged
            // notifies the observers of the app model.
            AppModel.Instance.PlayerFBID = command.CommandResult;
            AppModel.Instance.SetChanged();
            Close();
        }

        private void OnLoginFailed(FacebookLoginCommand command)
        {
            _loginButton.PointerClick.AddListener(OnLoginButtonClicked);
        }
    }
}
