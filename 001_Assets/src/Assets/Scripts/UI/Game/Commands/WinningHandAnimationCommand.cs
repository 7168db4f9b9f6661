/*
 * Shows a winning-hand highlight tinted by hand rank for one second, then hides it and finishes.
 * The args are the highlight object, its Image and the HandRankType.
 */
using DG.Tweening;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Domain;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Game.Commands
{
    public sealed class WinningHandAnimationCommand : StateCommand
    {
        private const float kAnimationDuration = 1f;

        private GameObject _winningHandGameObject;

        public WinningHandAnimationCommand() { }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            _winningHandGameObject = args[0] as GameObject;
            Image imageComponent = args[1] as Image;
            HandRankType handRank = (HandRankType)args[2];

            Color handColor = AppConfig.ColorsConfig.WinningHandColors[handRank];
            // Keeps the configured color but forces 70% opacity.
            imageComponent.color = new Color(handColor.r, handColor.g, handColor.b, 0.7f);
            _winningHandGameObject.SetActive(true);
            // After one second OnScheduledUpdate hides the highlight and ends the command.
            ScheduleUpdate(kAnimationDuration, false);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            _winningHandGameObject.SetActive(false);
            FinishCommand(true);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            UnscheduleUpdate();
            // Hiding on release as well means an interrupted command never leaves the highlight
            // visible.
            _winningHandGameObject.SetActive(false);
        }
    }
}
