/*
 * Base turn command that runs the avatar timer until the deadline in _turnEndTime, which
 * subclasses set before calling OnStart. Every 0.05 seconds it updates the timer fill and label,
 * vibrates once within the last five seconds if vibration is enabled, and finishes the command
 * once the deadline passes.
 */
using DG.Tweening;
using SyroLio.Core;
using PokerKO.UI.Game.CardPlayer;
using PokerKO.UI.Game.Components;
using System;
using PokerKO.UI.Components;
using UnityEngine;

namespace PokerKO.UI.Game.Commands
{
    public class TimedCardPlayerTurnCommand : CardPlayerCommand 
    {
        private const float kWarningTimeDelta = 5f;

        protected DateTime _turnEndTime;
		private AvatarTimerController _avatarTimerController;

        private bool _warningUsed;

        public TimedCardPlayerTurnCommand() { }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _avatarTimerController = Controller.ProfilePanelController.AvatarTimerController;
            _avatarTimerController.StartTimer();
            // Repeats until UnscheduleUpdate is called at the deadline or on release.
            ScheduleUpdate(0.05f, true);
        }

        protected override void OnReleaseResourcesWithModel()
        {
            base.OnReleaseResourcesWithModel();
            UnscheduleUpdate();
            _avatarTimerController.StopTimer();
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            double remainingTime = _turnEndTime.Subtract(DateTime.Now).TotalSeconds;
            // Fraction of the strategy's maximum turn duration left, e.g. 12.5 of 25 seconds gives
            // 0.5; it turns negative after the deadline.
            float percentage = (float)(remainingTime / GetMaxTurnDuration());
            _avatarTimerController.SetCurrentTimerPercentage(percentage, GetTurnTimerString(remainingTime));

            // _warningUsed is set only here, so the vibration fires at most once per command.
            if (DateTime.Now >= _turnEndTime.AddSeconds(-kWarningTimeDelta) && !_warningUsed && AppModel.Instance.GameSettings.VibrationOn)
            {
                _warningUsed = true;
                Handheld.Vibrate();
            }
            
            if (DateTime.Now >= _turnEndTime)
			{
                UnscheduleUpdate();
                _avatarTimerController.StopTimer();
                FinishCommand(true);
			}
        }

        private string GetTurnTimerString(double remainingTime)
        {
            // Truncates and clamps at zero, so 12.9 shows 12 and an overdue -1.7 shows 0; the
            // label is empty when the strategy hides turn time.
            int seconds = Math.Max(0, (int)remainingTime);
            return Controller.Strategy.TurnTimeVisualizationEnabled() ? seconds.ToString() : string.Empty;
        }

        private int GetMaxTurnDuration()
        {
            return Controller.Strategy.GetMaxTurnDuration();
        }
    }
}
