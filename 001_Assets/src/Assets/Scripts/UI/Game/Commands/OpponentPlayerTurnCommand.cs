/*
 * Runs the countdown for an opponent's turn and shows a helper message naming the kind of turn,
 * hiding the message when the command is released.
 */
using System;
using SyroLio.Core;
using PokerKO.Net.Messages.Turn;
using PokerKO.UI.Components;
using PokerKO.UI.Game.Components;

namespace PokerKO.UI.Game.Commands
{
    public sealed class OpponentPlayerTurnCommand : TimedCardPlayerTurnCommand
    {
        private HelperController _mainHelperController;

        public OpponentPlayerTurnCommand() { }

        protected override void OnStart(object[] args)
        {
            UpcomingStateType stateType = (UpcomingStateType)args[1];
            // Remaining time arrives in milliseconds; for example 15000 puts the deadline 15
            // seconds from now.
            int remainingTime = (int)args[2];

            // Set before base.OnStart, which starts the timer that reads this deadline.
            _turnEndTime = DateTime.Now.AddMilliseconds(remainingTime);
            base.OnStart(args);

            _mainHelperController = Controller.MainHelperController;

            // Any other state type shows no message.
            if (stateType == UpcomingStateType.BettingTurn)
            {
                _mainHelperController.EnqueueMessage(AppConfig.TextsConfig.Config.GameSceneStrings.OpponentBettingTurn);
            }
            else if (stateType == UpcomingStateType.EliminationTurn)
            {
                _mainHelperController.EnqueueMessage(AppConfig.TextsConfig.Config.GameSceneStrings.OpponentsEliminationTurn);
            }
        }

        protected override void OnReleaseResourcesWithModel()
        {
            base.OnReleaseResourcesWithModel();
            _mainHelperController.HideMessage();
        }
    }
}
