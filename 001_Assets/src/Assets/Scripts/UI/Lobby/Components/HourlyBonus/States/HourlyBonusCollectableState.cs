/*
 * The click handler is added on start and removed on release. A click disables the button, runs
 * CollectHourlyBonusCommand and waits for its asynchronous response. On success the chips are
 * credited, the coins, sound and analytics play, the next bonus time is set and the state machine
 * moves to the count down. On failure the button is enabled again for another try.
 */
using System;
using SyroLio.Core;
using PokerKO.Components.AmazonAnalytics;
using PokerKO.Net.Commands;

namespace PokerKO.UI.Lobby.Components.HourlyBonus.States
{
    /// <summary>
    ///     The hourly bonus can be collected: a click asks the server for it, the chips go to the player's wallet and
    ///     the count down to the next bonus begins.
    /// </summary>
    public sealed class HourlyBonusCollectableState : StateWithTypeCommand<HourlyBonusController>
    {
        private const int kBonusIntervalHours = 1;

        private CollectHourlyBonusCommand _collectCommand;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            Controller.View.ShowCollectable();
            Controller.View.CollectButton.PointerClick.AddListener(OnCollectButtonClicked);
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.HourlyBonusAvailable, false);
        }

        protected override void OnReleaseResourcesWithModel()
        {
            base.OnReleaseResourcesWithModel();
            // The view is checked for null because release may happen after it is gone.
            if (null != Controller.View)
            {
                Controller.View.CollectButton.PointerClick.RemoveListener(OnCollectButtonClicked);
            }
        }

        private void OnCollectButtonClicked()
        {
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            // The button stays disabled while the command runs, so a second click cannot start
            // another command; only failure enables it again.
            Controller.View.CollectButton.interactable = false;
            _collectCommand = MonoCommand.Execute<CollectHourlyBonusCommand>();
            _collectCommand.AsyncToken.AddResponder(new Responder<StateCommand>(OnBonusCollected, OnBonusCollectFailed));
        }

        private void OnBonusCollected(StateCommand command)
        {
            // Responses that arrive after the state has stopped running are ignored.
            if (!IsRunning)
            {
                return;
            }

            var profile = AppModel.Instance.PlayerProfile;
            // ChipsAmount is read from the finished command kept in _collectCommand; both the
            // profile and AppModel are notified so observers of either refresh.
            profile.Stats.Chips += _collectCommand.ChipsAmount;
            profile.SetChanged();
            AppModel.Instance.SetChanged();

            Controller.View.PlayCoinsAnimation();
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.HourlyBonusCollectInProgress, false);
            MonoSingleton<AmazonAnalyticsController>.Instance.HourlyBonusCollected();

            // The next time is set locally to now plus one hour in UTC, e.g. a collect at 14:20
            // UTC gives 15:20; it is set before the switch because the count down reads
            // RemainingTime on start.
            Controller.Model.SetNextBonusTime(DateTime.UtcNow.AddHours(kBonusIntervalHours));
            Controller.Model.SetChanged();
            Controller.StateMachine.ApplyState<HourlyBonusCountDownState>(Controller);
        }

        private void OnBonusCollectFailed(StateCommand command)
        {
            if (IsRunning)
            {
                Controller.View.CollectButton.interactable = true;
            }
        }
    }
}
