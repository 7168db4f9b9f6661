/*
 * Drives the result window shown after a normal game: it labels and wires the lobby button, shares
 * the play-again button with the child ReplayController, and can post a Facebook story on a win.
 * Applying a model subscribes to the app's PlayAgainRequest event and builds the ReplayModel for
 * the replay panel. When the opponent asks for a rematch, the lobby button loses its listeners
 * until ReplayController calls RestoreLobbyButtonHandlers after the request is declined or times
 * out. Leaving goes through OnLobbyClicked, which sends Quit, may post a story and then loads the
 * lobby scene.
 */
using UnityEngine;
using SyroLio.Core;
using SyroLio.Net.Facebook.Commands;
using SyroLio.Net.Facebook;
using SyroLio.UI;
using PokerKO.Components.AmazonAnalytics;
using PokerKO.Components.FirebaseAnalytics;
using PokerKO.Net;
using PokerKO.Net.Messages.RemoveGameChallenge;
using PokerKO.UI.Components;
using PokerKO.UI.Game.Components;
using PokerKO.UI.Submenus;
using PokerKO.UI.Lobby;

namespace PokerKO.UI.Game.Components
{
    public sealed class NormalGameResultWindowController : GameResultWindowController
    {
        #region Serialized variables
        [SerializeField]
        private TextedButton _lobbyButton;
        /// <summary>
        /// Both this window and the ReplayController listen to this controller's PlayAgainButton,
        /// so one click runs both OnReplayClicked handlers.
        /// </summary>
        [SerializeField]
        private ReplayController _replayController;
        #endregion

        #region MGComponent implementation
        protected override void OnStart()
        {
            base.OnStart();

            _lobbyButton.Text.text = AppConfig.TextsConfig.Config.GameResultStrings.LobbyButton;
            _lobbyButton.Button.PointerClick.AddListener(OnLobbyClicked);
            // This listener removes itself on its first click, so a story is posted at most once
            // per window from the play-again path.
            _replayController.PlayAgainButton.Button.PointerClick.AddListener(OnReplayClicked);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            // Removing a handler that is not subscribed does nothing in C#, which is why several
            // methods here unsubscribe without checking first.
            MonoSingleton<PokerApp>.Instance.PlayAgainRequest -= OnPlayAgainRequestReceived;

            _lobbyButton.Button.PointerClick.RemoveAllListeners();
        }
        #endregion
        protected override void OnClosed()
        {
            base.OnClosed();
            MonoSingleton<PokerApp>.Instance.PlayAgainRequest -= OnPlayAgainRequestReceived;
        }

        protected override void OnPopUpWindowModelApplied(GameResultWindowModel model)
        {
            base.OnPopUpWindowModelApplied(model);

            // With no model there is nothing to show, and no PlayAgainRequest subscription is
            // made.
            if (null == model)
                return;

            // The subscription is made per applied model and is dropped on close, on release, on a
            // lobby or replay click, or once the first request arrives.
            MonoSingleton<PokerApp>.Instance.PlayAgainRequest += OnPlayAgainRequestReceived;

            // A perfect victory reads the PerfectWin auto-publish setting, and any other result
            // reads GameWin.
            bool promptAutoPost = model.GameOverMessage.IsPerfectVictory ? model.GameSettings.FacebookAutoPublishStories.PerfectWin : model.GameSettings.FacebookAutoPublishStories.GameWin;
            // The toggle starts on only when the setting asks for it and the Facebook session
            // already holds the post-stories permission.
            _fbToggle.isOn = promptAutoPost && FacebookController.HasPermissions(PublishPermissions.PostStories);

            // ThisCanvas is handed to the replay panel so it can open its sub-overlay windows on
            // this window's canvas.
            _replayController.Model = new ReplayModel(
                model.UserStats.Profile,
                model.EnemyStats.Profile,
                model.BuyIn,
                ThisCanvas,
                model.ReplayAvailable);
        }

        protected override void OnAndroidBackButtonDown()
        {
            // Calls the handler directly rather than through the button, so the back button still
            // leaves even while the lobby listeners are removed.
            OnLobbyClicked();
        }

        #region PopUpController overrides
        protected override void OnButtonsShown()
        {
            // Any queued level-ups raise the level-up window once the result buttons are visible.
            if (AppModel.Instance.PendingLevelUps.Count > 0)
                MonoSingleton<PopUpController>.Instance.CreateLevelUpWindow();
        }
        #endregion

        #region public methods
        public void RestoreLobbyButtonHandlers()
        {
            // All listeners are cleared before the one is added, so repeated calls never stack
            // duplicate OnLobbyClicked handlers.
            _lobbyButton.Button.PointerClick.RemoveAllListeners();
            _lobbyButton.Button.PointerClick.AddListener(OnLobbyClicked);
        }
        #endregion

        #region private methods

        private void OnPlayAgainRequestReceived(RemoveGameChallengeMessage msg)
        {
            // While an incoming rematch request is pending, the lobby button does nothing;
            // ReplayController restores it when the request is declined or times out.
            _lobbyButton.Button.PointerClick.RemoveAllListeners();
            MonoSingleton<PokerApp>.Instance.PlayAgainRequest -= OnPlayAgainRequestReceived;
        }

        private void PostFbStory()
        {
            // If the result is neither a perfect victory nor a victory, the strings stay empty,
            // but both callers only post when IsVictory is true.
            var description = string.Empty;
            var caption = string.Empty;
            var link = string.Empty;

            // won with a perfect victory
            if (PopUpWindowModel.GameOverMessage.IsPerfectVictory)
            {
                caption = AppConfig.FacebookConfig.kGamePerfectVictoryCaption;
                // The description format receives the opponent's user name, the user's score and
                // the opponent's score, in that order.
                description = string.Format(AppConfig.FacebookConfig.kGamePerfectVictoryDescription, PopUpWindowModel.EnemyStats.Profile.UserName, PopUpWindowModel.GameOverMessage.UserScore, PopUpWindowModel.GameOverMessage.OpponentScore);
                link = AppConfig.FacebookConfig.FormLink(AppConfig.FacebookConfig.kGamePerfectVictoryLink);
            }
            // won
            else if (PopUpWindowModel.GameOverMessage.IsVictory)
            {
                caption = AppConfig.FacebookConfig.kNormalGameVictoryCaption;
                description = string.Format(AppConfig.FacebookConfig.kNormalGameVictoryDescription, PopUpWindowModel.EnemyStats.Profile.UserName, PopUpWindowModel.GameOverMessage.UserScore, PopUpWindowModel.GameOverMessage.OpponentScore);
                // The link is built from a format filled with the user's score and then the
                // opponent's score before FormLink is applied.
                link = AppConfig.FacebookConfig.FormLink(string.Format(AppConfig.FacebookConfig.kNormalGameVictoryLinkFormat, PopUpWindowModel.GameOverMessage.UserScore, PopUpWindowModel.GameOverMessage.OpponentScore));
            }

            //Analytics event, recording a social share with category this object's class name
            MonoSingleton<AmazonAnalyticsController>.Instance.FacebookShare(GetType());
            MonoSingleton<FirebaseAnalyticsController>.Instance.FacebookShare(GetType());

            //Post the story to the user's feed by using the built-in FB mobile API
            MonoSingleton<FacebookController>.Instance.Post(new PostParams(
                AppConfig.StringsConfig.kFacebookURL,
                link,
                caption,
                description,
                AppConfig.FacebookConfig.kGameFeedName
                ));
        }

        private void OnLobbyClicked()
        {
            //Just to be sure
            MonoSingleton<PokerApp>.Instance.PlayAgainRequest -= OnPlayAgainRequestReceived;
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            // Quit goes out first, and the window is then made non-interactable so further taps
            // cannot fire while the lobby scene loads.
            MonoSingleton<PokerApp>.Instance.Execute(OperationCode.Quit);
            Debug.Log(string.Format("NormalGameResultWindowController OnLobbyClicked called OperationCode.Quit"));

            TweenableWindow.interactable = false;

            bool promptAutoPost = PopUpWindowModel.GameOverMessage.IsPerfectVictory ? PopUpWindowModel.GameSettings.FacebookAutoPublishStories.PerfectWin : PopUpWindowModel.GameSettings.FacebookAutoPublishStories.GameWin;
            // Posting depends on login, the auto-publish setting and a victory, not on the current
            // state of _fbToggle.
            if (PopUpWindowModel.GameSettings.IsLoggedIn && promptAutoPost && PopUpWindowModel.GameOverMessage.IsVictory)
            {
                PostFbStory();
            }
            // The lobby scene loads last, after any story post has been started.
            UIManager.Load(typeof(LobbySceneController));
        }

        private void OnReplayClicked()
        {
            //Just to be sure
            MonoSingleton<PokerApp>.Instance.PlayAgainRequest -= OnPlayAgainRequestReceived;
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            // Only this window's handler is removed here, and the ReplayController listener on the
            // same button stays attached.
            _replayController.PlayAgainButton.Button.PointerClick.RemoveListener(OnReplayClicked);

            // The same rule as in OnLobbyClicked: logged in, auto-publish enabled for this kind of
            // win, and a victory.
            bool promptAutoPost = PopUpWindowModel.GameOverMessage.IsPerfectVictory ? PopUpWindowModel.GameSettings.FacebookAutoPublishStories.PerfectWin : PopUpWindowModel.GameSettings.FacebookAutoPublishStories.GameWin;
            if (PopUpWindowModel.GameSettings.IsLoggedIn && promptAutoPost && PopUpWindowModel.GameOverMessage.IsVictory)
            {
                PostFbStory();
            }
        }
        #endregion
    }
}
