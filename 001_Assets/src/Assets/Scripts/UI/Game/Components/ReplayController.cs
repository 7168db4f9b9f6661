/*
 * Runs the play-again button on the game result window and the rematch flow in both directions. A
 * local click checks chips against the buy-in and either offers the store or sends PlayAgain and
 * opens a waiting window that re-sends a challenge if it times out. An incoming PlayAgainRequest
 * hides the button and, when the user can afford the buy-in, shows a notification whose answer
 * accepts, or restores the result window's lobby button. The button's visibility follows
 * ReplayModel.IsReplayAvailable through OnModelChanged, and each path that ends replay sets it
 * false and calls SetChanged.
 */
using SyroLio.Core;
using SyroLio.Net.Facebook.Commands;
using SyroLio.Net.Facebook;
using SyroLio.UI;
using PokerKO.Domain;
using PokerKO.UI.Game.Components;
using PokerKO.UI.Lobby.Components;
using PokerKO.UI.Components;
using PokerKO.UI.Submenus;
using UnityEngine;
using PokerKO.Net;
using PokerKO.Net.Messages.RemoveGameChallenge;
using PokerKO.Net.Messages.SendGameChallenge;
using UnityEngine.UI;

namespace PokerKO.UI.Game.Components
{
    public sealed class ReplayController : MGComponentWithModel<ReplayModel>
    {
        #region Serialized variables
        [SerializeField]
        private TextedButton _playAgainButton;
        [SerializeField]
        private NormalGameResultWindowController _gameResultWindowController;
        #endregion

        #region Private variables
        /// <summary>
        /// The most recent windows opened by this controller, kept so their Closed handlers can be
        /// removed on release.
        /// </summary>
        private VerificationWindowController _insufficientChipsWindow;
        private ChallengingPlayerWindowController _challengingPlayerWindowController;
        #endregion

        public TextedButton PlayAgainButton { get { return _playAgainButton; } }

        #region MGComponent implementation
        protected override void OnStart()
        {
            base.OnStart();
            _playAgainButton.Button.PointerClick.AddListener(OnReplayClicked);
            _playAgainButton.Text.text = AppConfig.TextsConfig.Config.GameResultStrings.PlayAgainButton;

            MonoSingleton<PokerApp>.Instance.Terminated += OnGameTerminated;
            // The result window also subscribes to PlayAgainRequest, so one incoming request
            // reaches both controllers.
            MonoSingleton<PokerApp>.Instance.PlayAgainRequest += OnPlayAgainRequestReceived;
        }

        protected override void OnModelChanged(ReplayModel model)
        {
            _playAgainButton.gameObject.SetActive(model.IsReplayAvailable);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _playAgainButton.Button.PointerClick.RemoveListener(OnReplayClicked);
            MonoSingleton<PokerApp>.Instance.Terminated -= OnGameTerminated;
            MonoSingleton<PokerApp>.Instance.PlayAgainRequest -= OnPlayAgainRequestReceived;

            if (null != _insufficientChipsWindow)
            {
                _insufficientChipsWindow.Closed -= OnInsufficientChipsWindowClosed;
            }
            if (null != _challengingPlayerWindowController)
            {
                _challengingPlayerWindowController.Closed -= OnChallengeWindowClosed;
            }
        }
        #endregion

        #region Private methods
        private void OnReplayClicked()
        {
            // A user who cannot afford the buy-in gets a confirmation window instead, and the
            // play-again listener stays attached so they can try again.
            if (Model.UserProfile.Stats.Chips < Model.BuyIn)
            {
                _insufficientChipsWindow = MonoSingleton<PopUpController>.Instance.CreateSubOverlayWindow<VerificationWindowController>(Model.Canvas, new VerificationWindowParams(AppConfig.TextsConfig.Config.GameResultStrings.InsufficientChipsPlayAgainTitle, AppConfig.TextsConfig.Config.GameResultStrings.InsufficientChipsPlayAgainDescription));
                _insufficientChipsWindow.Closed += OnInsufficientChipsWindowClosed;

                return;
            }

            // From here replay is committed: the button stops listening, incoming requests are
            // ignored and the button is hidden.
            _playAgainButton.Button.PointerClick.RemoveListener(OnReplayClicked);

            MonoSingleton<PokerApp>.Instance.PlayAgainRequest -= OnPlayAgainRequestReceived;

            Model.IsReplayAvailable = false;
            Model.SetChanged();

            MonoSingleton<PokerApp>.Instance.Execute(OperationCode.PlayAgain);
            // The waiting window receives the opponent's profile, and its close result decides
            // whether a fresh challenge is sent.
            _challengingPlayerWindowController = MonoSingleton<PopUpController>.Instance.CreatePopUp<ChallengingPlayerWindowController>(Model.OpponentProfile);
            _challengingPlayerWindowController.Closed += OnChallengeWindowClosed;
        }

        private void OnChallengeWindowClosed(PopUpWindowController window)
        {
            window.Closed -= OnChallengeWindowClosed;

            // Only a timed-out wait sends a new game challenge with the opponent's id and the same
            // buy-in, and other close reasons do nothing here.
            if ((window as ChallengingPlayerWindowController).WasTimedOut)
            {
                Model.IsReplayAvailable = false;
                Model.SetChanged();
                MonoSingleton<PokerApp>.Instance.SendGameChallenge(
                    new ChallengeData(Model.OpponentProfile.Id, Model.BuyIn));
            }
        }

        private void OnInsufficientChipsWindowClosed(PopUpWindowController obj)
        {
            obj.Closed -= OnInsufficientChipsWindowClosed;

            // Confirming the chips prompt opens the store over the current screen.
            if ((obj as VerificationWindowController).Result.IsConfirmed)
            {
                MonoSingleton<PopUpController>.Instance.CreateOverlayWindow<LobbyStoreSubMenu>();
            }
        }

        private void OnGameTerminated()
        {
            MonoSingleton<PokerApp>.Instance.Terminated -= OnGameTerminated;
            MonoSingleton<PokerApp>.Instance.PlayAgainRequest -= OnPlayAgainRequestReceived;

            // When the app terminates, replay is no longer possible and the button is hidden.
            Model.IsReplayAvailable = false;
            Model.SetChanged();
        }

        private void OnPlayAgainRequestReceived(RemoveGameChallengeMessage msg)
        {
            Model.IsReplayAvailable = false;
            Model.SetChanged();
            MonoSingleton<PokerApp>.Instance.PlayAgainRequest -= OnPlayAgainRequestReceived;

            // notify opponent replay request only if user have enough chips for chosen buy-in
            if (Model.UserProfile.Stats.Chips < Model.BuyIn)
            {
                return;
            }

            // For example, a BuyIn of 500 fills the with-bet text with 500, while a BuyIn of 0
            // uses the plain request text.
            var message = Model.BuyIn > 0 ? 
                    string.Format(AppConfig.TextsConfig.Config.GameResultStrings.OpponentPlayAgainWithBetRequestText, Model.BuyIn) :
                    AppConfig.TextsConfig.Config.GameResultStrings.OpponentPlayAgainRequestText;            

            MonoSingleton<PopUpController>.Instance.NotificationController.ShowNotification<IncomingReplayRequestWindow>(Model.OpponentProfile, message, OnNotificationWindowClosed);
        }

        private void OnNotificationWindowClosed(PopUpWindowController obj)
        {
            obj.Closed -= OnNotificationWindowClosed;

            // The three results are checked separately, and any other value leaves the flow
            // unchanged.
            var result = ((IncomingReplayRequestWindow)obj).Result;
               
            if (ChallengeNotificationResultType.Accepted == result)
            {
                // Accepting sends the same PlayAgain operation as a local click.
                MonoSingleton<PokerApp>.Instance.Execute(OperationCode.PlayAgain);
            }

            if (ChallengeNotificationResultType.Declined == result)
            {
                _gameResultWindowController.RestoreLobbyButtonHandlers();
            }

            if (ChallengeNotificationResultType.TimedOut == result)
            {

                _gameResultWindowController.RestoreLobbyButtonHandlers();
                // A timed-out request is kept as an inbox challenge by incrementing the counter
                // and notifying its observers.
                AppModel.Instance.InboxCounter.IncrementInboxChallengeItemsCount();
                AppModel.Instance.InboxCounter.SetChanged();
            }
        }
        #endregion
    }
}
