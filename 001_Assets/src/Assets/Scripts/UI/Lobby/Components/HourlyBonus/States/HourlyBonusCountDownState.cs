using SyroLio.Core;

namespace PokerKO.UI.Lobby.Components.HourlyBonus.States
{
    /// <summary>
    ///     Shows the time left until the next hourly bonus, every second; when it is due, the bonus becomes collectable.
    /// </summary>
    public sealed class HourlyBonusCountDownState : StateWithTypeCommand<HourlyBonusController>
    {
        private const float kUpdateInterval = 1f;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            Controller.View.ShowCountDown(Controller.Model.RemainingTime);
            // Repeats every second until the state changes.
            ScheduleUpdate(kUpdateInterval, true);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            // Readiness is checked before drawing, so a due bonus switches at once instead of
            // showing a zero countdown.
            if (Controller.Model.IsBonusReady)
            {
                Controller.StateMachine.ApplyState<HourlyBonusCollectableState>(Controller);
                return;
            }

            Controller.View.ShowCountDown(Controller.Model.RemainingTime);
        }
    }
}
