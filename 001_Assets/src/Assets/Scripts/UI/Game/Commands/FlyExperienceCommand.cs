/*
 * Flies an experience label from a world position to the experience slot of the top info panel,
 * then credits that experience. OnStart reads the amount for the hand rank from config, builds the
 * label from a prefab and calls DoFlying, where a one-second linear move and a scale tween run
 * together. The move's completion destroys the label, adds the amount as temporary experience and
 * finishes the command. Releasing resources also destroys the label, so an interrupted flight
 * leaves nothing behind.
 */
using DG.Tweening;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Domain;
using PokerKO.UI.Game.Components;
using UnityEngine;

namespace PokerKO.UI.Game.Commands
{
    /// <summary>
    /// Inputs for the flight, passed as args[0]: the world start point, the parent for the label,
    /// the target panel and the hand rank that selects the reward.
    /// </summary>
    public sealed class FlyExperienceCommandParams
    {
        public readonly Vector3 MountPoint;
        public readonly Transform FlyingParent;
        public readonly GameTopInfoController TopInfoController;
        public readonly HandRankType HandRankType;

        public FlyExperienceCommandParams(Vector3 mountPoint, Transform flyingParent, 
            GameTopInfoController topInfoController, HandRankType handRankType)
        {
            MountPoint = mountPoint;
            FlyingParent = flyingParent;
            TopInfoController = topInfoController;
            HandRankType = handRankType;
        }
    }

    public sealed class FlyExperienceCommand : StateCommand
    {
        private const float kFlyingDuration = 1f;
        private const float kStartingScale = 0.2f;
        private const float kEndScale = 0.6f;

        private FlyExperienceCommandParams _commandParams;
        private FlyingExperience _flyingExperience;

        private int _amount;

        public FlyExperienceCommand() { }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            _commandParams = (FlyExperienceCommandParams) args[0];

            // The dictionary lookup needs an entry for every hand rank this command is started
            // with.
            _amount = AppConfig.ExperienceConfig.Config.ExperiencePerHand[_commandParams.HandRankType];
            _flyingExperience = PrefabFactory.CreateInstance<FlyingExperience>();

            // Parenting with worldPositionStays false keeps the prefab's local layout; the world
            // start position is set afterwards in DoFlying.
            _flyingExperience.transform.SetParent(_commandParams.FlyingParent, false);
            _flyingExperience.transform.localScale = Vector3.one * kStartingScale;
            _flyingExperience.Amount = _amount.ToString();

            DoFlying();
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            DestroyIcon();
        }

        private void DoFlying()
        {
            _flyingExperience.transform.position = _commandParams.MountPoint;
            _flyingExperience.gameObject.SetActive(true);

            _flyingExperience.transform.DOMove(_commandParams.TopInfoController.GetExperienceMountPoint(), 
                kFlyingDuration).SetEase(Ease.Linear).Play().OnComplete(OnExperienceReachedDestination);

            // Scales from 0.2 to 0.6 over the same second as the move, so the label grows as it
            // travels.
            _flyingExperience.transform.DOScale(Vector3.one * kEndScale, kFlyingDuration).SetEase(Ease.Linear).Play();
        }

        private void OnExperienceReachedDestination()
        {
            DestroyIcon();
            _commandParams.TopInfoController.AddTemporaryExperience(_amount, null);
            FinishCommand(true);
        }

        private void DestroyIcon()
        {
            if (null != _flyingExperience && null != _flyingExperience.gameObject)
            {
                Object.Destroy(_flyingExperience.gameObject);
            }
        }
    }
}
