/*
 * Waits 0.3 seconds, then plays the animated rank reveal for one hand and finishes when the
 * animation reports completion. The params object carries the rank controller, the winner flag and
 * the hand whose rank is shown.
 */
using SyroLio.Core;
using PokerKO.UI.Game.Components;

namespace PokerKO.UI.Game.Commands
{
    public sealed class RankRevealingCommandParams
    {
        public readonly HandRankController HandRankController;
        public readonly bool IsWinner;
        public readonly Hand HandModel;

        public RankRevealingCommandParams(HandRankController handRankController, bool isWinner, Hand handModel)
        {
            HandRankController = handRankController;
            IsWinner = isWinner;
            HandModel = handModel;
        }
    }

    public sealed class RankRevealingCommand : StateCommand
    {
        private RankRevealingCommandParams _commandParams;

        public RankRevealingCommand()
        {
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            _commandParams = (RankRevealingCommandParams) args[0];
            // The delay before the reveal; OnScheduledUpdate starts the animation.
            ScheduleUpdate(0.3f, false);
        }
        
        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            // OnAnimationFinished is passed as the callback, so the command ends exactly when the
            // animation ends.
            _commandParams.HandRankController.SetAnimatedRank(_commandParams.HandModel.Rank, _commandParams.IsWinner, OnAnimationFinished);
        }

        private void OnAnimationFinished()
        {
            FinishCommand(true);
        }
    }
}
