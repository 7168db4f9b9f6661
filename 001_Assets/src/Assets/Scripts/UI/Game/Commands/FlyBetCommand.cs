/*
 * Animates a chip stack flying to its bet position. The target is activated, placed at the start
 * point, moved under the flying-chips parent and tweened to the end point over 0.3 seconds with an
 * out-sine ease. When the tween completes, the target goes back to its original parent as the last
 * sibling and the command finishes. Release kills any tween still running on the target.
 */
using DG.Tweening;
using SyroLio.Core;
using UnityEngine;

namespace PokerKO.UI.Game.Commands
{
	public sealed class FlyBetCommandParams
	{
		public readonly Transform FlyingChipsParent;
		public readonly Transform Target;
        public readonly Vector3 InitialPoint;
        public readonly Vector3 FinalPoint;

		public FlyBetCommandParams(Transform flyingChipsParent, Transform target, Vector3 initialPoint, Vector3 finalPoint)
		{
			FlyingChipsParent = flyingChipsParent;
			Target = target;
            InitialPoint = initialPoint;
            FinalPoint = finalPoint;
		}
	}

	public sealed class FlyBetCommand : StateCommand
	{
		private const float kFlyTime = 0.3f;

        private FlyBetCommandParams _commandsParams;
        private Transform _targetCachedParent;

        protected override void OnStart(object[] args)
		{
			base.OnStart(args);
			SoundManager.Instance.PlayEffect(SoundEffect.BetChipsFlying);
            _commandsParams = (FlyBetCommandParams) args[0];
			_commandsParams.Target.gameObject.SetActive(true);
			_targetCachedParent = _commandsParams.Target.parent;
            _commandsParams.Target.position = _commandsParams.InitialPoint;
            // SetParent keeps the world position by default, so the chips still start at
            // InitialPoint after the move.
            _commandsParams.Target.SetParent(_commandsParams.FlyingChipsParent);
            _commandsParams.Target
                .DOMove(_commandsParams.FinalPoint, kFlyTime)
                .SetEase(Ease.OutSine)
                .Play()
                .OnComplete(OnTweenFinished);
        }

        protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
            _commandsParams.Target.DOKill();
		}

		private void OnTweenFinished()
		{
			_commandsParams.Target.SetParent(_targetCachedParent);
			_commandsParams.Target.SetAsLastSibling();
			FinishCommand(true);
		}
	}
}
