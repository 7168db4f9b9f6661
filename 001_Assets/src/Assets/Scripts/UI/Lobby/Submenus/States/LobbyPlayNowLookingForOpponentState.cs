/*
 * Search state of the Play Now submenu. It turns off incoming challenges, spins the sand clock and
 * asks PokerApp for a random opponent at the current buy-in, with a kMaxSearchTime timeout. A
 * successful response stores MatchSettings and moves to LobbyPlayNowGameStartState, while a fault
 * or the timeout returns to LobbyPlayNowInitState. Responses that arrive after the state stops
 * running are ignored.
 */
using DG.Tweening;
using SyroLio.Core;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.UI.Game;
using UnityEngine;

namespace PokerKO.UI.Lobby.Submenus.States
{
    public sealed class LobbyPlayNowLookingForOpponentState : StateWithTypeCommand<LobbyPlayNowSubMenu>
    {
        #region Constants

        private const float kSandBoxRotationDuration = 0.7f;
        private const float kMaxSearchTime = 20.0f;

        #endregion


        #region Private fields

        private MatchSettings _foundOpponentMatchSettings;

        #endregion


        #region Override StateWithTypeCommand

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            Controller.PopUpWindowModel.IncomingChallengesModel.CanAcceptChallenges = false;

            Controller.View.GhostStatsText.SetActive(false);
            Controller.View.GhostStatsSandClock.SetActive(true);

            // If when we come in this state we already had an server response - restart the game
            if (null != Controller.PopUpWindowModel.MatchSettings)
            {
                ApplyGameStartState();               
                return;
            }

            StartClockRotation();

            MonoSingleton<PokerApp>.Instance.
                                    FindRandomOpponent(Controller.PopUpWindowModel.CurrentBuyIn).
                                    AddResponder(new Responder<FindRandomOpponentCommand>(
                                                     OnFindRandomOpponentSuccess,
                                                     OnFindRandomOpponentFault));

            // If no answer arrives within 20 seconds, OnScheduledUpdate sends the submenu back to
            // selection.
            ScheduleUpdate(kMaxSearchTime);
        }

        protected override void OnReleaseResourcesWithModel()
        {
            base.OnReleaseResourcesWithModel();

            UnscheduleUpdate();
            // Stops the self-restarting rotation; otherwise the tween chain would keep calling
            // StartClockRotation.
            Controller.View.GhostStatsSandClock.transform.DOKill();
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();

            Controller.StateMachine.ApplyState<LobbyPlayNowInitState>(Controller);
        }

        #endregion


        #region Handlers

        private void OnApplicationFocus(bool focusStatus)
        {
            if(focusStatus)
            {
                MonoSingleton<PokerApp>.Instance.Peer.Disconnect();
            }
        }


        private void OnFindRandomOpponentSuccess(FindRandomOpponentCommand command)
        {
            // The response can arrive after the timeout or another state change, so it is dropped
            // once the state is no longer running.
            if(!IsRunning)
            {
                return;
            }

            Controller.PopUpWindowModel.MatchSettings = command.Result;
            ApplyGameStartState();                   
        }

        private void OnFindRandomOpponentFault(FindRandomOpponentCommand command)
        {
            if(!IsRunning)
            {
                return;
            }

            UnscheduleUpdate();
            Controller.StateMachine.ApplyState<LobbyPlayNowInitState>(Controller);
        }

        #endregion


        #region Private Methods

        private void ApplyGameStartState()
        {
            // Cancelling the timeout first keeps OnScheduledUpdate from reverting to selection
            // after game start has begun.
            UnscheduleUpdate();
            
            Controller.View.SetProfile(false, Controller.PopUpWindowModel.MatchSettings.OpponentProfile);
            Controller.StateMachine.ApplyState<LobbyPlayNowGameStartState>(Controller);
        }

        private void StartClockRotation()
        {
            // Each step adds -180 degrees about the local z axis over 0.7 seconds and restarts on
            // completion. The clock therefore flips half a turn again and again until the tween is
            // killed.
            var target = new Vector3(0.0f, 0.0f, -180.0f);
            Controller.View.GhostStatsSandClock.transform.
                       DORotate(target, kSandBoxRotationDuration, RotateMode.LocalAxisAdd).
                       SetEase(Ease.OutSine).
                       Play().
                       OnComplete(StartClockRotation);
        }

        #endregion
    }
}
