/*
 * Runs a countdown on an avatar timer for a given number of seconds. The params object carries the
 * timer and duration into args[0]. Each scheduled update pushes the remaining fraction to the
 * timer, and the command finishes once the deadline passes. Releasing the command always stops the
 * timer, even if it ends early.
 */
using PokerKO.UI.Components;
using SyroLio.Core;
using UnityEngine;

namespace PokerKO.UI.Lobby.Commands
{
    public sealed class AvatarTimerCommandParams
    {
        public readonly AvatarTimerController AvatarTimer;
        public readonly float MaxTimerDuration;

        public AvatarTimerCommandParams(AvatarTimerController avatarTimer, float maxTimerDuration)
        {
            AvatarTimer = avatarTimer;
            MaxTimerDuration = maxTimerDuration;
        }
    }

    public sealed class AvatarTimerCommand : StateCommand
    {
        /// <summary>
        /// Absolute deadline in Time.time seconds, fixed when the command starts.
        /// </summary>
        private float _challengeExpirationTime;

        private AvatarTimerCommandParams _commandParams;
        
        public AvatarTimerCommand()
        {
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            // args[0] must be an AvatarTimerCommandParams, or the cast throws.
            _commandParams = (AvatarTimerCommandParams) args[0];
            _challengeExpirationTime = Time.time + _commandParams.MaxTimerDuration;
            _commandParams.AvatarTimer.StartTimer();
            ScheduleUpdate(0f, true);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _commandParams.AvatarTimer.StopTimer();
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            // Remaining fraction of the duration: with 10 s and 4 s elapsed, (6) / 10 gives 0.6.
            // On the last update it can dip slightly below zero.
            float currentValue = (_challengeExpirationTime - Time.time) / _commandParams.MaxTimerDuration;

            _commandParams.AvatarTimer.SetCurrentTimerPercentage(currentValue);
            
            // Once the deadline is reached it stops updating, stops the timer and finishes the
            // command with true.
            if (Time.time >= _challengeExpirationTime)
            {
                UnscheduleUpdate();
                _commandParams.AvatarTimer.StopTimer();
                FinishCommand(true);
            }
        }
    }
}
