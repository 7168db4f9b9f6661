/*
 * Recovers a match after the connection drops. It shows a reconnecting pop-up and polls the server
 * with GetGame requests, the first one right away. Each response leads to another poll after
 * kRetryTimeOut, a reconnect, a return to the lobby, or a rebuild of the game scene. The rebuild
 * covers both players' hands, the active row and the deck's top cards, and the response then goes
 * to the strategy's play state or result state. Game-over messages are ignored while rejoining.
 */
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages;
using PokerKO.Net.Messages.GetGame;
using PokerKO.Net.Messages.Turn;
using PokerKO.UI.Components;
using PokerKO.UI.Game.Components;
using PokerKO.UI.Lobby;
using UnityEngine;
using System.Linq;

namespace PokerKO.UI.Game.States
{
    public class GameRejoinState : GameState
    {
        /// <summary>
        /// Compared directly with RemainingTurnTime, which the play state scales from seconds; a
        /// user turn with less time left than this keeps polling instead of resuming.
        /// </summary>
        private const int kMinimalUserTurnTimeForReconnect = 5;

        /// <summary>
        /// Delay passed to ScheduleUpdate between GetGame polls.
        /// </summary>
        private const int kRetryTimeOut = 1;

        private PopUpWindowController _connectionLostPopUp;

        #region Overrides

        public GameRejoinState()
        {

        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _connectionLostPopUp = MonoSingleton<PopUpController>.Instance.CreatePopUp<ReconnectingToTableWindowController>("Reconnecting", "We are trying to reconnect you to table");
            // A zero delay makes the first poll go out right away.
            ScheduleUpdate(0.0f, false);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            // The same handler receives both success and failure; it checks FinishedWithSuccess
            // itself.
            MonoSingleton<PokerApp>.Instance.Execute(OperationCode.GetGame, new GetGameMessage()).AddResponder(new Responder<PokerRemoteCommand>(OnOperationFinished, OnOperationFinished));
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            // Stops further polls once the state is released.
            UnscheduleUpdate();
        }

        /// <summary>
        /// Left empty without calling base, so game-over messages are not acted on here; a finished
        /// game is detected from the GetGame response instead.
        /// </summary>
        protected override void OnGameOver(GameOverMessage gameOverMessage)
        {
        }

        #endregion

        private void OnOperationFinished(PokerRemoteCommand obj)
        {
            // A response that arrives after the state has stopped is dropped.
            if (!IsRunning)
            {
                return;
            }

            if (!obj.FinishedWithSuccess)
            {
                // No response at all leads to a reconnect; a failed response that did arrive sends
                // the player back to the lobby.
                if (null == obj.Response)
                {
                    MonoSingleton<PokerApp>.Instance.Connect();
                }
                else
                {
                    UIManager.Load(typeof(LobbySceneController));
                }
            }
            else
            {
                var message = obj.ResponseMessage as GetGameResponseMessage;

                Debug.Log(string.Format("GetGameResponseMessage={0}", JSonSerializer.Serialize(message)));

                // Polling continues when the game is neither over nor on a turn, when it is the
                // opponent's turn, or when the user's turn has too little time left. For example,
                // a user turn with RemainingTurnTime 3 retries, while 8 resumes play.
                if ((message.IsGameOver == false && message.IsTurn == false) || (message.TurnWait != null && message.TurnWait.IsUserTurn && message.RemainingTurnTime < kMinimalUserTurnTimeForReconnect) || (message.TurnWait != null && !message.TurnWait.IsUserTurn))
                {
                    ScheduleUpdate(kRetryTimeOut, false);
                }
                else
                {
                    if (null != _connectionLostPopUp)
                    {
                        _connectionLostPopUp.Close();
                    }

                    var profile = new PlayerProfile();
                    profile.UpdateProfile(message.Opponent);
                    // The first-turn flag is true when the server's first-turn player id matches
                    // the local profile id.
                    var matchSettings = new MatchSettings(profile, message.GameInfo.Type, message.GameInfo.FirstTurnPlayerId == AppModel.Instance.PlayerProfile.Id, message.BuyIn, message.GameInfo.ClosedRowsIndexArray, message.OpponentType);
                    InitGame(matchSettings);

                    // A finished game goes straight to the result state and skips restoring the
                    // hands.
                    if (message.GameOver != null)
                    {
                        Controller.Strategy.ApplyResultState(message.GameOver);
                        return;
                    }

                    for (var i=0;i<message.Hands.Length;i++)
                    {
                        var hand = message.Hands[i];
                        foreach(var handCard in hand.Cards)
                        {
                            // Hands are matched by position, so the message must not list more
                            // hands than InitGame's model has. User cards are created with the
                            // flag true and opponent cards with false.
                            Controller.View.UserCardPlayerController.Model.Hands[i].AddCard(new CardModel(new Card(handCard), true));
                        }
                    }

                    for (var i = 0; i < message.OpponentHands.Length; i++)
                    {
                        var hand = message.OpponentHands[i];
                        foreach (var handCard in hand.Cards)
                        {
                            Controller.View.EnemyCardPlayerController.Model.Hands[i].AddCard(new CardModel(new Card(handCard), false));
                        }
                    }

                    // The active row is the smallest card count of any hand on either side. If the
                    // user's hands hold at least 2 cards and one opponent hand holds 1, the index
                    // becomes 1.
                    Controller.Model.ActiveRow.Index = System.Math.Min(message.Hands.Min(h=>h.Cards.Length), message.OpponentHands.Min(h => h.Cards.Length));
                    Controller.View.UserCardPlayerController.Model.SetChanged();
                    Controller.View.EnemyCardPlayerController.Model.SetChanged();

                    // The deck's top cards are restored only for a normal turn. On the user's turn
                    // only the user card is set and the opponent card is left null.
                    if (message.TurnWait != null && message.TurnWait.UpcomingStateType == Net.Messages.Turn.UpcomingStateType.NormalTurn)
                    {
                        if (message.TurnWait.IsUserTurn)
                        {
                            Controller.View.DeckController.SetTopCards(message.UpcomingCard, null);
                        }
                        else
                        {
                            Controller.View.DeckController.SetTopCards(message.UpcomingCard, message.UpcomingOpponentCard);
                        }
                    }

                    Controller.Strategy.ApplyPlayState(message);
                }
            }
        }

        /// <summary>
        /// Rebuilds every model from scratch. Card player strategies are assigned before their
        /// models, and both card player models share the scene's ActiveRow.
        /// </summary>
        private void InitGame(MatchSettings matchSettings)
        {
            var profile = AppModel.Instance.PlayerProfile;
            Controller.Model = new GameSceneModel(profile, GameFactory.CreateActiveRow(), matchSettings, AppModel.Instance.GameSettings);
            Controller.View.TopPanelInfo.Model = profile;
            Controller.View.UserCardPlayerController.Strategy = Controller.Strategy.GetUserCardPlayerStrategy();
            Controller.View.EnemyCardPlayerController.Strategy = Controller.Strategy.GetOpponentCardPlayerStrategy();
            Controller.View.UserCardPlayerController.Model = GameFactory.CreateCardPlayerModel(Controller.Model.ActiveRow, profile, Controller.Model.MatchSettings, true);
            Controller.View.EnemyCardPlayerController.Model = GameFactory.CreateCardPlayerModel(Controller.Model.ActiveRow, Controller.Model.MatchSettings.OpponentProfile, Controller.Model.MatchSettings, false);
            Controller.View.JokerController.Model = profile;
            Controller.View.TopPanelInfo.Model = profile;
            Controller.View.PrizeController.gameObject.SetActive(Controller.Model.MatchSettings.IsBettingEnabled);
            Controller.View.RemainingCardsPanelController.gameObject.SetActive(true);

            var deckModel = new DeckModel(GameFactory.CreateRemainingCardsModel());
            Controller.View.DeckController.Model = deckModel;
            var bettingModel = new BettingModel(Controller.Model.MatchSettings);

            // Incoming challenges are switched off for the rest of the match.
            AppModel.Instance.IncomingChallenges.CanAcceptChallenges = false;
            Controller.View.GameSceneIncomingChallengeController.Model = AppModel.Instance.IncomingChallenges;
            Controller.View.BettingController.Model = bettingModel;
            // The betting and prize controllers share one BettingModel instance, so bets and the
            // prize read the same state.
            Controller.View.PrizeController.Model = bettingModel;

            // Tournament game types load table and deck art named after the game type; every other
            // type uses the default names.
            var tableBackgroundName = Controller.Model.MatchSettings.GameType.IsTournament() ? string.Format(AppConfig.StringsConfig.kTableBackgroundNameFormat, Controller.Model.MatchSettings.GameType) : AppConfig.StringsConfig.kDefaultTableBackgroundNameFormat;
            Controller.View.TableBackground.sprite = Resources.Load<Sprite>(tableBackgroundName);
            var deckVisualName = Controller.Model.MatchSettings.GameType.IsTournament() ? string.Format(AppConfig.StringsConfig.kDeckVisualNameFormat, Controller.Model.MatchSettings.GameType) : AppConfig.StringsConfig.kDefaultDeckVisualNameFormat;
            Controller.View.DeckVisual.Image.sprite = Resources.Load<Sprite>(deckVisualName);
        }
    }
}
