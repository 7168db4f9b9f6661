/*
 * Drives a countdown display. It polls its IRemainingTimeContainer controller on a 0.5 s schedule
 * and calls SetChanged each tick so observers refresh. It finishes once RemainingTime reaches zero
 * or below.
 */
using DG.Tweening;

using SyroLio.Core;


using UnityEngine;
namespace PokerKO.UI.Commands
{
    public sealed class CountdownCommand : StateWithTypeCommand<IRemainingTimeContainer>
    {
        public CountdownCommand()
        {
        }

        private float _startTime;

        #region Operations
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _startTime = Time.time;
            // RemainingTime is read as whole seconds: 90 becomes a TimeSpan of 1 minute 30
            // seconds.
            _initialTimeAmount = new System.TimeSpan(0, 0, Controller.RemainingTime);
            _remainingTime = _initialTimeAmount;
            ScheduleUpdate(0.5f, true);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();

            // SetChanged runs before FinishCommand so observers still see the final zero value.
            if (Controller.RemainingTime <= 0)
            {
                Controller.SetChanged();
                FinishCommand();
                return;
            }
                        
            Controller.SetChanged();
        }
        #endregion

        #region Fields
        private System.TimeSpan _remainingTime;
        private System.TimeSpan _initialTimeAmount;
        #endregion
    }
}
