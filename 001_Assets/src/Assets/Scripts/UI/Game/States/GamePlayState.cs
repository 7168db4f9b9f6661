/*
 * Runs the in-match play phase. On start it subscribes to the app's hand-turn, betting-turn,
 * deck-card and player-turn events. It then either sends a ready message or, when handed a GetGame
 * response, resumes the pending turn. Server turn results are played back as card deals, hand
 * eliminations or bet animations, and each playback chain ends in OnTurnVisualizationFinished,
 * which switches to showdown when the message says one is upcoming. Turn-wait messages start
 * either the user's selection command or the opponent's timed command. Both commands are kept in
 * fields so that later messages can terminate them.
 */
using System.Linq;
using SyroLio.Core;
using SyroLio.UI;
using SyroLio.UI.Commands;
using PokerKO.Domain;
using PokerKO.UI.Components;
using PokerKO.UI.Game.CardPlayer;
using PokerKO.UI.Game.Components;
using UnityEngine;
using PokerKO.Net;
using PokerKO.Net.Messages.Turn;
using SyroLio.Extentions;

namespace PokerKO.UI.Game.States
{
    public class GamePlayState : GameState
    {
        /// <summary>
        /// Delay passed to a TimeCommand after the final bet has been shown, before both players'
        /// bets are finalized.
        /// </summary>
        private const float kWaitBeforeBetFinalizingTime = 3.5f;
        /// <summary>
        /// Delay passed to a TimeCommand after a fold has been shown, before the fold state is
        /// applied.
        /// </summary>
        private const float kWaitAfterFoldWasShown = 3.5f;

        /// <summary>
        /// Created on the first skipped user turn, reused on later skips, and closed when the state
        /// releases its resources.
        /// </summary>
        private PopUpWindowController _turnSkippedWindow;

        /// <summary>
        /// The opponent's running timed-turn command. Every turn result terminates it first, so it
        /// does not keep running after the opponent has acted.
        /// </summary>
        private StateCommand _opponentTurnCommand;
        /// <summary>
        /// The user's pending selection command. A new user turn replaces it, and a skipped turn
        /// terminates it.
        /// </summary>
        private StateCommand _playerTurnCommand;

        #region GameState overrides

        public GamePlayState()
        {

        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            // Each handler added here is removed in OnReleaseResources; otherwise the singleton
            // app would keep calling into a released state.
            MonoSingleton<PokerApp>.Instance.HandTurnFinished += OnHandTurnMessageReceived;
            MonoSingleton<PokerApp>.Instance.BettingTurnFinished += OnBettingTurnMessageReceived;
            MonoSingleton<PokerApp>.Instance.DeckCards += OnDeckCardsReceived;
            MonoSingleton<PokerApp>.Instance.PlayerTurn += OnPlayerTurn;

            Controller.Strategy.ToggleRemainingCardsPanel();
            Controller.Strategy.OnCurrentRowIndexUpdated();

            // No args means a fresh game, so the server is told the client is ready. Otherwise
            // args[0] must be a GetGameResponseMessage; any other type makes the cast give null
            // and the next line throw.
            if (0 == args.Length)
            {
                Controller.Strategy.SendReadyMessage();
            }
            else
            {
                var message = args[0] as Net.Messages.GetGame.GetGameResponseMessage;
                // RemainingTurnTime is scaled by 1000 to match the millisecond duration that
                // OnPlayerTurn also passes, so 12 becomes 12000.
                ProcessUpcomingState(message.TurnWait, message.RemainingTurnTime * 1000);
            }
        }

        /// <summary>
        /// Puts the next cards for both sides on the deck; PlaybackNormalTurn later takes the top
        /// card from the deck controller to deal it.
        /// </summary>
        private void OnDeckCardsReceived(DeckCardsMessage message)
        {
            MonoLog.Log(MonoLogChannel.Game, string.Format("OnDeckCardsReceived, message={0}", JSonSerializer.Serialize(message)));

            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.DeckCardsReceived);
            Controller.View.DeckController.SetTopCards(message.PlayerCard, message.OpponentCard);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            MonoSingleton<PokerApp>.Instance.HandTurnFinished -= OnHandTurnMessageReceived;
            MonoSingleton<PokerApp>.Instance.BettingTurnFinished -= OnBettingTurnMessageReceived;
            MonoSingleton<PokerApp>.Instance.DeckCards -= OnDeckCardsReceived;
            MonoSingleton<PokerApp>.Instance.PlayerTurn -= OnPlayerTurn;

            // The pop-up exists only if a turn was skipped, so it can be null here.
            if (null != _turnSkippedWindow)
            {
                _turnSkippedWindow.Close();
            }
        }

        #endregion

        #region Net messages handlers

        /// <summary>
        /// Turn types other than Normal and Elimination are ignored.
        /// </summary>
        private void OnHandTurnMessageReceived(HandTurnResponseMessage handTurnResponseMessage)
        {
            if (handTurnResponseMessage.Type == TurnType.Normal)
            {
                PlaybackNormalTurn(handTurnResponseMessage);
            }
            else if (handTurnResponseMessage.Type == TurnType.Elimination)
            {
                PlaybackHandEliminationTurn(handTurnResponseMessage);
            }
        }

        private void OnBettingTurnMessageReceived(BettingTurnResponseMessage bettingTurnResponseMessage)
        {
            if (null != _opponentTurnCommand)
            {
                _opponentTurnCommand.Terminate();
            }

            // IsUserTurn picks whose bet this is; ApplyBetResult does the rest.
            CardPlayerController currentCardPlayerController = bettingTurnResponseMessage.IsUserTurn ? Controller.View.UserCardPlayerController : Controller.View.EnemyCardPlayerController;

            ApplyBetResult(currentCardPlayerController, bettingTurnResponseMessage);
        }

        #endregion

        #region handle game play

        /// <summary>
        /// An opponent turn deals the deck's top card into the hand the message names. A skipped
        /// user turn runs the time-out handling and then deals a card into the named hand. A plain
        /// user turn deals nothing here and only runs the showdown check.
        /// </summary>
        private void PlaybackNormalTurn(HandTurnResponseMessage handTurnResponseMessage)
        {
            if (null != _opponentTurnCommand)
            {
                _opponentTurnCommand.Terminate();
            }

            if (!handTurnResponseMessage.IsUserTurn)
            {
                var opponentCardPlayerController = Controller.View.EnemyCardPlayerController;
                opponentCardPlayerController.DealHandTurnCard(Controller, opponentCardPlayerController.HandControllers[handTurnResponseMessage.Hand], Controller.View.DeckController.GetTopCard()).AsyncToken.AddResponder(new Responder<StateCommand>((c) => OnTurnVisualizationFinished(handTurnResponseMessage.IsUpcomingShowDown)));
            }
            else if (handTurnResponseMessage.IsSkip)
            {
                OnTurnTimeExpired();

                var userCardPlayerController = Controller.View.UserCardPlayerController;
                // When the deck no longer holds a user card, the card comes from
                // RevertLastHandTurn instead of the deck, and it is then dealt into the hand the
                // message names.
                var cardModel = null == Controller.View.DeckController.Model.UserCard ? userCardPlayerController.RevertLastHandTurn() : Controller.View.DeckController.GetTopCard();

                Debug.Log(string.Format("PlaybackNormalTurn, message={0}, top deck user card is null : {1}", JSonSerializer.Serialize(handTurnResponseMessage), null == Controller.View.DeckController.Model.UserCard));

                userCardPlayerController.DealHandTurnCard(Controller, userCardPlayerController.HandControllers[handTurnResponseMessage.Hand], cardModel).AsyncToken.AddResponder(new Responder<StateCommand>((c) => OnTurnVisualizationFinished(handTurnResponseMessage.IsUpcomingShowDown)));
            }
            else
            {
                OnTurnVisualizationFinished(handTurnResponseMessage.IsUpcomingShowDown);
            }

            // Runs as soon as the deal starts, not when its animation ends; the row check reads
            // card counts from the models.
            UpdateCurrentActiveRow();
        }

        private void PlaybackHandEliminationTurn(HandTurnResponseMessage handTurnResponseMessage)
        {
            if (null != _opponentTurnCommand)
            {
                _opponentTurnCommand.Terminate();
            }

            // The acting player removes the hand at the message's index from the other player's
            // side, then the showdown check runs.
            CardPlayerController currentCardPlayerController = handTurnResponseMessage.IsUserTurn ? Controller.View.UserCardPlayerController : Controller.View.EnemyCardPlayerController;
            CardPlayerController opponentCardPlayerController = handTurnResponseMessage.IsUserTurn ? Controller.View.EnemyCardPlayerController : Controller.View.UserCardPlayerController;

            currentCardPlayerController.EliminateEnemyHand(opponentCardPlayerController, handTurnResponseMessage.Hand).AsyncToken.AddResponder(new Responder<StateCommand>((c) => OnTurnVisualizationFinished(handTurnResponseMessage.IsUpcomingShowDown)));
        }

        /// <summary>
        /// Reached after the post-fold delay; it stops any opponent timer before the strategy
        /// switches to the fold state.
        /// </summary>
        private void OnFoldInitiated()
        {
            if (null != _opponentTurnCommand)
            {
                _opponentTurnCommand.Terminate();
            }

            Controller.Strategy.ApplyFoldState();
        }

        /// <summary>
        /// The common end point of every playback. It only acts when a showdown is upcoming;
        /// otherwise the next turn-wait message drives play.
        /// </summary>
        private void OnTurnVisualizationFinished(bool isShowDown)
        {
            if (isShowDown)
            {
                if (null != _opponentTurnCommand)
                {
                    _opponentTurnCommand.Terminate();
                }

                Controller.Strategy.ApplyShowDownState();
            }
        }

        #endregion

        #region Handle bets
        /// <summary>
        /// The final-bet chain runs in this order: show the bet in progress, wait
        /// kWaitBeforeBetFinalizingTime, finalize both players' bets together, then update the
        /// prize and run the showdown check.
        /// </summary>
        private void VisualizeFinalizedBets(CardPlayerController cardPlayerController, BettingTurnResponseMessage bettingTurnResponseMessage)
        {
            cardPlayerController.VisualiseBetInProgress(bettingTurnResponseMessage.BetModifier, Controller).AsyncToken.AddResponder(new Responder<StateCommand>((c) => OnLastBetVisualized(bettingTurnResponseMessage)));
        }

        private void OnLastBetVisualized(BettingTurnResponseMessage bettingTurnResponseMessage)
        {
            Controller.StateMachine.Execute<TimeCommand>(kWaitBeforeBetFinalizingTime).AsyncToken.AddResponder(new Responder<StateCommand>((c) => OnDelayBeforeFinalizeFinished(bettingTurnResponseMessage)));
        }

        private void OnDelayBeforeFinalizeFinished(BettingTurnResponseMessage bettingTurnResponseMessage)
        {
            var userCardPlayerController = Controller.View.UserCardPlayerController;
            var opponentCardPlayerController = Controller.View.EnemyCardPlayerController;
            StateCommand userFinalizeCommand = userCardPlayerController.VisualiseFinalizedBet(bettingTurnResponseMessage.BetModifier, Controller);
            StateCommand opponentFinalizeCommand = opponentCardPlayerController.VisualiseFinalizedBet(bettingTurnResponseMessage.BetModifier, Controller);
            // Both players' finalize commands run as one parallel command, and its responder
            // continues to OnFinalizedBetFinished.
            Controller.StateMachine.Execute<ParallelStateCommand>(userFinalizeCommand, opponentFinalizeCommand).AsyncToken.AddResponder(new Responder<StateCommand>((c) => OnFinalizedBetFinished(bettingTurnResponseMessage)));
        }

        private void OnFinalizedBetFinished(BettingTurnResponseMessage bettingTurnResponseMessage)
        {
            // The chip sound plays only when the current bet is above zero.
            if (Controller.View.PrizeController.Model.CurrentBet > 0)
            {
                MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ChipsMovedToGeneralPool);
            }

            Controller.View.PrizeController.UpdatePrize();
            OnTurnVisualizationFinished(bettingTurnResponseMessage.IsUpcomingShowDown);
        }

        private void ApplyBetResult(CardPlayerController cardPlayerController, BettingTurnResponseMessage bettingTurnResponseMessage)
        {
            // A fold is signalled by the bet modifier equal to the configured fold modifier, not
            // by a separate flag.
            var isFold = bettingTurnResponseMessage.BetModifier == AppConfig.GameConfig.FoldBetModifier;
            // The chip amount is the modifier times the buy-in, so modifier 2 with buy-in 50
            // raises the bet by 100; the same amount is added to the betting model below.
            cardPlayerController.RaiseBet(bettingTurnResponseMessage.BetModifier * Controller.Model.MatchSettings.BuyIn, isFold);

            Controller.View.BettingController.Model.CurrentBet += bettingTurnResponseMessage.BetModifier * Controller.Model.MatchSettings.BuyIn;
            Controller.View.BettingController.Model.AddBet(bettingTurnResponseMessage.BetModifier);

            // The sound depends on who folded: a user fold plays GameLost and an opponent fold
            // plays GameWon. The fold state is applied only after kWaitAfterFoldWasShown.
            if (isFold)
            {
                if (bettingTurnResponseMessage.IsUserTurn)
                {
                    MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.GameLost);
                }
                else
                {
                    MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.GameWon);
                }

                Controller.StateMachine.Execute<TimeCommand>(kWaitAfterFoldWasShown).AsyncToken.AddResponder(new Responder<StateCommand>((c) => OnFoldInitiated()));
            }
            else
            {
                Controller.View.BettingController.Model.SetChanged();

                if (bettingTurnResponseMessage.IsFinalBet)
                {
                    // On the final bet, the recorded bet results are cleared before the finalize
                    // chain starts.
                    Controller.View.BettingController.Model.BetResults.Clear();
                    VisualizeFinalizedBets(cardPlayerController, bettingTurnResponseMessage);
                }
                else
                {
                    cardPlayerController.VisualiseBetInProgress(bettingTurnResponseMessage.BetModifier, Controller).AsyncToken.AddResponder(new Responder<StateCommand>((c) => OnTurnVisualizationFinished(bettingTurnResponseMessage.IsUpcomingShowDown)));
                }
            }
        }
        #endregion

        #region Handle player turn

        protected virtual void OnPlayerTurn(TurnWaitMessage waitForPlayerTurnData)
        {
            // TurnEndTime is a Unix timestamp, and the remaining time is measured against the
            // local clock in milliseconds. The cast to int truncates, and the value is negative if
            // the end time has already passed.
            var turnRemainingDuration = (int)waitForPlayerTurnData.TurnEndTime.FromUnixTimeStamp().Subtract(System.DateTime.Now).TotalMilliseconds;
            Debug.Log(string.Format("turnRemainingDuration={0}", turnRemainingDuration));
            ProcessUpcomingState(waitForPlayerTurnData, turnRemainingDuration);
        }

        private void ProcessUpcomingState(TurnWaitMessage waitForPlayerTurnData, int turnRemainingDuration)
        {
            // On the opponent's turn, the user's hand buttons are disabled and the opponent's
            // timed command starts.
            if (!waitForPlayerTurnData.IsUserTurn)
            {
                Controller.View.UserCardPlayerController.SetHandButtonInteractableStatus(false);
                ExecuteEnemyCardPlayerTurnCommand(waitForPlayerTurnData.UpcomingStateType, turnRemainingDuration);
            }
            else
            {
                // Any earlier selection is terminated so that only one user selection command runs
                // at a time.
                if (null != _playerTurnCommand)
                {
                    _playerTurnCommand.Terminate();
                }

                switch (waitForPlayerTurnData.UpcomingStateType)
                {
                    // Normal and elimination turns enable the hand buttons. A betting turn instead
                    // publishes the allowed modifiers to the betting model, and SetChanged
                    // refreshes its views.
                    case UpcomingStateType.NormalTurn:
                        Controller.View.UserCardPlayerController.SetHandButtonInteractableStatus(true);
                        _playerTurnCommand = Controller.View.UserCardPlayerController.PerformNormalHandSelection(Controller, turnRemainingDuration);
                        break;
                    case UpcomingStateType.BettingTurn:
                        Controller.View.BettingController.Model.AvailableBetModifiers = waitForPlayerTurnData.BetModifiers.ToList();
                        Controller.View.BettingController.Model.SetChanged();

                        _playerTurnCommand = Controller.View.UserCardPlayerController.PerformBetSelection(Controller, turnRemainingDuration);
                        break;
                    case UpcomingStateType.EliminationTurn:
                        Controller.View.UserCardPlayerController.SetHandButtonInteractableStatus(true);
                        _playerTurnCommand = Controller.View.UserCardPlayerController.PerformEliminationHandSelection(Controller.View.EnemyCardPlayerController, turnRemainingDuration);
                        break;
                }
            }
        }

        /// <summary>
        /// Called when a user turn comes back as skipped. It ends the user's selection, shows the
        /// skipped pop-up only once, and vibrates if the settings allow it.
        /// </summary>
        private void OnTurnTimeExpired()
        {
            if (null != _playerTurnCommand)
            {
                _playerTurnCommand.Terminate();
            }

            if (null == _turnSkippedWindow)
            {
                _turnSkippedWindow = Controller.Strategy.CreateTurnSkippedWindow();
            }

            if (Controller.Model.GameSettings.VibrationOn)
            {
                Handheld.Vibrate();
            }
        }
        #endregion

        #region Handle enemy turn

        /// <summary>
        /// Replaces any running opponent command. The active row is checked before the new command
        /// starts.
        /// </summary>
        private void ExecuteEnemyCardPlayerTurnCommand(UpcomingStateType opponentStateType, int turnRemainingDuration)
        {
            if (null != _opponentTurnCommand)
            {
                _opponentTurnCommand.Terminate();
            }

            UpdateCurrentActiveRow();
            _opponentTurnCommand = Controller.View.EnemyCardPlayerController.ExecuteTimedCardPlayerTurnCommand(opponentStateType, turnRemainingDuration);
        }
        #endregion

        private void UpdateCurrentActiveRow()
        {
            // The row advances only when every hand of both players holds exactly Index + 1 cards.
            // For example, with Index 0, once all hands hold one card, Index becomes 1 and every
            // player model is flagged changed.
            var canUpdateUserCurrentActiveRow = Controller.View.UserCardPlayerController.Model.Hands.All(h => h.Cards.Count == Controller.Model.ActiveRow.Index + 1);
            var canUpdateEnemyCurrentActiveRow = Controller.View.EnemyCardPlayerController.Model.Hands.All(h => h.Cards.Count == Controller.Model.ActiveRow.Index + 1);

            if (canUpdateUserCurrentActiveRow && canUpdateEnemyCurrentActiveRow)
            {
                Controller.Model.ActiveRow.Index++;
                Controller.Strategy.OnCurrentRowIndexUpdated();
                foreach (var cardPlayerController in Controller.View.CardPlayerControllers)
                {
                    cardPlayerController.Model.SetChanged();
                }
            }

            // The opponent's joker is disabled on every call, whether or not the row advanced.
            Controller.View.EnemyCardPlayerController.DisableJoker();
        }
    }
}
