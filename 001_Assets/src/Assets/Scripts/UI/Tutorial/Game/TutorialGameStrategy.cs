/*
 * Steers the game scene through the tutorial: the state machine is sent to the tutorial init, play
 * and showdown states, and the tutorial player strategies are supplied. Hand selection is checked
 * against the tutorial manager's preferred hand before the regular rules apply. The ready message
 * is replaced by advancing the tutorial manager one step. The remaining-cards toggle and the
 * wrong-hand messages are turned into no-ops. The game-result model is built from the game-over
 * message and the current match settings.
 */
using System.Collections.Generic;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Domain;
using PokerKO.TO;
using PokerKO.UI.Components;
using PokerKO.UI.Game;
using PokerKO.UI.Game.CardPlayer.Strategies;
using PokerKO.UI.Game.Components;
using Hand = PokerKO.UI.Game.Components.Hand;
using PokerKO.UI.Lobby;
using PokerKO.UI.Tutorial.Game.CardPlayer.Strategies;
using UnityEngine;

namespace PokerKO.UI.Tutorial.Game
{
    public sealed class TutorialGameStrategy : GameStrategy
    {
        public override void ApplyInitState(Domain.MatchSettings matchSettings)
        {
            Controller.StateMachine.ApplyState<States.TutorialGameInitState>(matchSettings);
        }

        public override void ApplyPlayState(Net.Messages.GetGame.GetGameResponseMessage gameRejoinInfo = null)
        {
            // The rejoin info is ignored, so the tutorial play state always starts fresh.
            Controller.StateMachine.ApplyState<States.TutorialGamePlayState>();
        }

        public override void ApplyShowDownState()
        {
            Controller.StateMachine.ApplyState<States.TutorialGameShowDownState>();
        }

        /// <summary>
        /// Rejects a move only when the user's current card is one the tutorial manager marks as
        /// important and the chosen hand differs from the manager's preferred hand. For example,
        /// choosing hand 1 when hand 3 is preferred returns false. Every other choice falls through
        /// to the base rules.
        /// </summary>
        public override bool VerifyHandSelectionTurn(HandController handController)
        {
            // The position of the clicked controller in the user's hand list is compared directly
            // with the manager's preferred hand index.
            int currentHandIndex = ArrayUtils.IndexOf(Controller.View.UserCardPlayerController.HandControllers, handController);

            Card userCard = Controller.View.DeckController.Model.UserCard.Card;
            int betterChoiceHandIndex = MonoSingleton<TutorialManager>.Instance.GetHandIndexByCard(userCard);

            bool isBetterChoiceOverride = IsBetterChoiceOverride(currentHandIndex, betterChoiceHandIndex, userCard);

            if (isBetterChoiceOverride)
            {
                // The message may be suppressed in early steps, but the move is rejected either
                // way.
                ShowBetterChoiceMessage(betterChoiceHandIndex);

                return false;
            }
            else if (handController.Model.IsBlocked)
            {
                List<int> blockedRows = new List<int>();
                for (int i = 0; i < Controller.View.UserCardPlayerController.Model.Hands.Length; ++i)
                {
                    Hand hand = Controller.View.UserCardPlayerController.Model.Hands[i];
                    if (hand.Cards.Count < Controller.Model.ActiveRow.Index + 1)
                    {
                        blockedRows.Add(i);
                    }
                }
            }

            // A choice that passes the tutorial check still has to pass the regular hand-selection
            // rules.
            return base.VerifyHandSelectionTurn(handController);
        }

        /// <summary>
        /// Uses the regular skip-turn caption with the tutorial-specific warning text.
        /// </summary>
        public override InformationWindowController CreateTurnSkippedWindow()
        {
            return MonoSingleton<PopUpController>.Instance.CreatePopUp<InformationWindowController>(
                new InformationWindowControllerParams(AppConfig.TextsConfig.Config.GameSceneStrings.SkipTurnCaption,
                    AppConfig.TextsConfig.Config.TutorialStrings.SkipTurnWarningText, true));
        }

        /// <summary>
        /// No ready message goes to the server here. The tutorial manager moves to its next step
        /// instead.
        /// </summary>
        public override void SendReadyMessage()
        {
            MonoSingleton<TutorialManager>.Instance.ApplyNextTutorialState(Controller);
        }

        /// <summary>
        /// Intentionally empty, so the remaining-cards panel cannot be toggled during the tutorial.
        /// </summary>
        public override void ToggleRemainingCardsPanel()
        {
        }

        /// <summary>
        /// Builds the user's and the opponent's stats from their profiles and the highest hands in
        /// the game-over message, then wraps them with the match settings, game type, game settings
        /// and buy-in.
        /// </summary>
        public override GameResultWindowModel FormGameResultModel(Net.Messages.GameOverMessage gameOverMessage)
        {
            GameResultUserStats userStats = GameFactory.CreateGameResultUserStats(
                Controller.View.UserCardPlayerController.Model.Profile,
                HandRankTO.Convert(gameOverMessage.UserHighestHand));
            
            GameResultUserStats opponentStats = GameFactory.CreateGameResultUserStats(
                Controller.View.EnemyCardPlayerController.Model.Profile,
                HandRankTO.Convert(gameOverMessage.OpponentHighestHand));

            return new GameResultWindowModel(
                userStats,
                opponentStats,
                gameOverMessage,
                Controller.Model.MatchSettings,
                Controller.Model.MatchSettings.GameType,
                Controller.Model.GameSettings,
                false,
                false,
                Controller.Model.MatchSettings.BuyIn);
        }

        /// <summary>
        /// Empty, so no wrong-hand message appears in the tutorial. The better-choice message in
        /// ShowBetterChoiceMessage gives the guidance instead.
        /// </summary>
        public override void ShowWrongHandMessage(string firstLineText, string secondLineText, int[] activeArrows)
        {
        }

        public override void HideWrongHandMessage()
        {
        }

        public override CardPlayerStrategy GetUserCardPlayerStrategy()
        {
            // Returns a new strategy instance on every call.
            return new TutorialUserCardPlayerStrategy();
        }

        public override CardPlayerStrategy GetOpponentCardPlayerStrategy()
        {
            return new TutorialEnemyCardPlayerStrategy();
        }

        /// <summary>
        /// Cards the manager does not mark as important never trigger the override, whatever hand
        /// is picked.
        /// </summary>
        private bool IsBetterChoiceOverride(int currentHandIndex, int betterChoiceHandIndex, Card currentCard)
        {
            if (!MonoSingleton<TutorialManager>.Instance.IsImportantCard(currentCard))
            {
                return false;
            }

            bool isBetterChoiceHand = (currentHandIndex == betterChoiceHandIndex);

            return !isBetterChoiceHand;
        }

        /// <summary>
        /// Before tutorial step 3 nothing is shown. For example, a CurrentStateIndex of 2 returns
        /// at once, while 3 or more fills the preferred hand's rank name into the better-choice
        /// text and points an arrow at that one hand.
        /// </summary>
        private void ShowBetterChoiceMessage(int betterChoiceHandIndex)
        {
            if (MonoSingleton<TutorialManager>.Instance.CurrentStateIndex < 3)
            {
                return;
            }

            HandRankType betterChoiceHandRankType =
                MonoSingleton<TutorialManager>.Instance.GetPossibleHandRank(betterChoiceHandIndex);
            string betterChoiceHandRankName = AppConfig.TextsConfig.Config.RankNameMap[betterChoiceHandRankType];

            string betterChoiceMessage = string.Format(AppConfig.TextsConfig.Config.TutorialStrings.BetterChoiceText,
                betterChoiceHandRankName);

            Controller.View.SelectHandMessageController.SetHandMessage(
                AppConfig.TextsConfig.Config.TutorialStrings.SelectPrimaryHandFirstLine,
                betterChoiceMessage,
                new[] {betterChoiceHandIndex});
        }
    }
}
