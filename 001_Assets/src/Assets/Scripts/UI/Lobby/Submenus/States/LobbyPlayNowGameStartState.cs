/*
 * Final Play Now state: it shows the opponent's stats and a progress bar that fills over
 * kTimeToStart seconds, then loads the game scene with the found MatchSettings. Game-start
 * analytics are reported on entry. If the connection terminates or the app regains focus first,
 * MatchSettings is cleared and the submenu returns to LobbyPlayNowInitState. Clearing matters
 * because both that state and the search state skip straight ahead whenever MatchSettings is set.
 */
using DG.Tweening;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Components.AmazonAnalytics;
using PokerKO.Components.FirebaseAnalytics;
using PokerKO.UI.Components;
using PokerKO.UI.Game;
using UnityEngine;

namespace PokerKO.UI.Lobby.Submenus.States
{
    public sealed class LobbyPlayNowGameStartState : StateWithTypeCommand<LobbyPlayNowSubMenu>
    {
        #region Constants

        private const float kTimeToStart = 3.0f;

        #endregion


        #region Override StateWithTypeCommand

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            Controller.View.ProgressPanel.SetActive(true);
            Controller.View.OpponentGhostStats.SetActive(false);
            Controller.View.OpponentStats.SetActive(true);

            MonoSingleton<Net.PokerApp>.Instance.Terminated += OnGameTerminated;

            StartCountDown();
            MonoSingleton<AmazonAnalyticsController>.Instance.GameStart(Controller.PopUpWindowModel.MatchSettings);

            MonoSingleton<PokerKO.Components.FirebaseAnalytics.FirebaseAnalyticsController>.Instance.GameStart(Controller.PopUpWindowModel.MatchSettings);
        }

        protected override void OnReleaseResourcesWithModel()
        {
            base.OnReleaseResourcesWithModel();

            MonoSingleton<Net.PokerApp>.Instance.Terminated -= OnGameTerminated;

            // Killing the tween stops OnComplete from loading the game scene after this state has
            // been left.
            Controller.View.ProgressSlider.DOKill();
        }

        #endregion


        #region Private Methods

        private void StartCountDown()
        {
            Controller.View.ProgressSlider.minValue = 0;
            Controller.View.ProgressSlider.maxValue = kTimeToStart;
            Controller.View.ProgressSlider.value = 0;

            // A linear tween from 0 to 3 over 3 seconds, so the slider value equals the seconds
            // elapsed.
            Controller.View.ProgressSlider.
                       DOValue(kTimeToStart, kTimeToStart).
                       Play().
                       SetEase(Ease.Linear).
                       OnComplete(OnGameStartCountDownFinished);
        }

        private void OnGameStartCountDownFinished()
        {
            UIManager.Load(typeof(GameSceneController), Controller.PopUpWindowModel.MatchSettings);
        }

        private void OnGameTerminated()
        {
            Controller.PopUpWindowModel.MatchSettings = null;

            Controller.StateMachine.ApplyState<LobbyPlayNowInitState>(Controller);
        }

        private void OnApplicationFocus(bool focusStatus)
        {
            // Focus changes are ignored unless this state is running with a controller.
            if (!IsRunning || null == Controller)
            {
                return;
            }

            if (focusStatus)
            {
                // Regaining focus abandons the match: the countdown stops, the submenu goes back
                // to selection and the peer is disconnected.
                Controller.PopUpWindowModel.MatchSettings = null;
                Controller.View.ProgressSlider.DOKill();

                Controller.StateMachine.ApplyState<LobbyPlayNowInitState>(Controller);
                MonoSingleton<Net.PokerApp>.Instance.Peer.Disconnect();
            }
        }

        #endregion
    }
}
