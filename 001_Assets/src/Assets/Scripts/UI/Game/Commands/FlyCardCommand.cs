/*
 * Moves a card transform from its mount point to a finish point in local space over 0.3 seconds,
 * or almost instantly in fast builds, then finishes the command.
 */
using DG.Tweening;
using SyroLio.Core;
using PokerKO.UI.Game.Components;

namespace PokerKO.UI.Game.Commands
{
    public sealed class FlyCardCommand : StateCommand
    {
        private const float kFlyTime = 0.3f;

        private FlyCardCommandParams _commandsParams;

        public FlyCardCommand() { }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _commandsParams = (FlyCardCommandParams)args[0];

            // Stops earlier tweens on the card so they cannot fight the new move.
            _commandsParams.Target.DOKill();
            _commandsParams.Target.localPosition = _commandsParams.MountPointPosition;
            
            float delta = AppModel.Instance.IsFastBuild ? 0.001f : kFlyTime;
			_commandsParams.Target.DOLocalMove(_commandsParams.FinishPointPosition, delta).SetEase(Ease.OutSine).Play().OnComplete(OnTweenFinished);
        }

        private void OnTweenFinished()
        {
            // The command may already have stopped before the tween completes.
            if (!IsRunning)
            {
                return;
            }
            FinishCommand(true);
        }
    }
}
