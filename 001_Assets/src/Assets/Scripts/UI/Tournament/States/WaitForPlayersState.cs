/*
 * Runs the tournament waiting screen: a looping progress timer, bracket redraws from
 * TournamentController updates, and a forfeit dialog behind the back button. It sends the server a
 * single MatchReady request, triggered either by PokerApp raising TournamentMatchReady or by a
 * bracket update that finds TournamentController.IsReadyForGame set, whichever comes first. When
 * PokerApp reports a created game, it stores the player data, waits three seconds and moves to
 * WaitForGameStartState with settings built from that message. OnReleaseResources removes the
 * subscriptions and closes an open forfeit dialog.
 */
using SyroLio.Core;
using SyroLio.UI;
using SyroLio.UI.Commands;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages;
using PokerKO.Net.Messages.Tournaments;
using PokerKO.UI.Components;
using PokerKO.UI.Game;
using PokerKO.UI.Lobby;
using PokerKO.UI.Tournament.Components;
using UnityEngine;

namespace PokerKO.UI.Tournament.States
{
    public class WaitForPlayersState : TournamentState
    {
        /// <summary>
        /// Seconds between GameCreated and the switch to WaitForGameStartState.
        /// </summary>
        private const float kWaitTimeBeforeJoin = 3f;

        /// <summary>
        /// Set on the first MatchReady request and never reset in this class, so this state sends
        /// at most one request, even if that request fails.
        /// </summary>
        private bool _readyMessageSent;
        private VerificationWindowController _forfeitWindow;

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
            Controller.View.BackButton.PointerClick.AddListener(OnBackButtonClicked);
            MonoSingleton<AndroidBackButtonController>.Instance.AddHandler(OnBackButtonClicked);

            MonoSingleton<PokerApp>.Instance.GameCreated += OnGameCreated;
            MonoSingleton<TournamentController>.Instance.TournamentUpdated += TournamentTreeUpdated;
            MonoSingleton<PokerApp>.Instance.TournamentMatchReady += OnTournamentMatchReady;

            ShowTimer();

            var updateMessage = MonoSingleton<TournamentController>.Instance.TournamentUpdateMessage;
            var resultMessage = MonoSingleton<TournamentController>.Instance.TournamentResultMessage;
            // Draws the cached bracket at once instead of waiting for the next update, preferring
            // the update message over the result message; with neither cached, the tree is left
            // untouched.
            if (updateMessage != null)
            {
                TournamentTreeUpdated(updateMessage.Tournament);
            }
            else if (resultMessage != null)
            {
                TournamentTreeUpdated(resultMessage.Tournament);
            }
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            MonoSingleton<PokerApp>.Instance.GameCreated -= OnGameCreated;
            MonoSingleton<TournamentController>.Instance.TournamentUpdated -= TournamentTreeUpdated;
            MonoSingleton<PokerApp>.Instance.TournamentMatchReady -= OnTournamentMatchReady;
            Controller.View.BackButton.PointerClick.RemoveAllListeners();
            MonoSingleton<AndroidBackButtonController>.Instance.RemoveHandler(OnBackButtonClicked);

            // Unsubscribing before Close keeps this teardown from reaching OnForfeitWindowClosed,
            // which would quit the tournament or re-add the back button listener.
            if (null != _forfeitWindow)
            {
                _forfeitWindow.Closed -= OnForfeitWindowClosed;
                _forfeitWindow.Close();
            }
        }

        private void OnTournamentMatchReady()
        {
            if (!_readyMessageSent)
            {
                // The flag is raised before the request goes out, so a repeated event cannot send
                // a second MatchReady.
                _readyMessageSent = true;
                MonoSingleton<PokerApp>.Instance.Execute(OperationCode.MatchReady)
                    .AddResponder(new Responder<PokerRemoteCommand>(OnMatchReadySuccess, OnMatchReadyFault));
                Debug.Log(string.Format("MatchReady sent"));
            }
        }

        private void OnMatchReadySuccess(PokerRemoteCommand obj)
        {
            Debug.Log(string.Format("OnMatchReadySuccess"));
        }

        private void OnMatchReadyFault(PokerRemoteCommand obj)
        {
            Debug.Log(string.Format("OnMatchReadyFault"));
            // A missing response leads to a reconnect and PlayerNotFound leads back to the lobby;
            // any other error code is only logged.
            if (obj.Response == null || obj.Response.ReturnCode == (int)ErrorCode.PlayerNotFound)
            {
                //Reconnecting to get all past messages
                if (obj.Response == null)
                {
                    MonoSingleton<PokerApp>.Instance.Connect();
                }
                else
                {
                    Debug.Log(string.Format("WaitForPlayersState.OnMatchReadyFault, response = {0}",
                        obj.Response.Serialize()));
                    UIManager.Load(typeof(LobbySceneController));
                }
            }
        }

        /// <summary>
        /// Each completed run restarts the timer, so it loops until OnReleaseResources kills the
        /// slider tween.
        /// </summary>
        private void ShowTimer()
        {
            DoProgressTimer(AppConfig.TextsConfig.Config.TournamentSceneStrings.WaitingForPlayersText,
                AppConfig.TournamentConfig.TimeForSearchingParticipants,
                () => { ShowTimer(); });
        }

        private void OnGameCreated(GameCreatedMessage obj)
        {
            Debug.Log(string.Format("OnGameCreated, settings TournamentController.Instance.IsReadyForGame to false"));
            MonoSingleton<TournamentController>.Instance.IsReadyForGame = false;
            AppModel.Instance.PlayerProfile.UpdateProfile(obj.Player);
            AppModel.Instance.SetChanged();

            // Handling only the first GameCreated keeps a second one arriving during the
            // three-second wait from scheduling another state change.
            MonoSingleton<PokerApp>.Instance.GameCreated -= OnGameCreated;
            // The delay is a TimeCommand on this game object; after kWaitTimeBeforeJoin seconds
            // the responder builds MatchSettings from the message and applies
            // WaitForGameStartState.
            MonoCommand.ExecuteOn<TimeCommand>(gameObject, kWaitTimeBeforeJoin)
                .AsyncToken.AddResponder(
                    new Responder<StateCommand>(
                        c => { Controller.Strategy.ApplyWaitForGameStartState(GameFactory.CreateMatchSettings(obj)); }));
        }

        /// <summary>
        /// Event-handler overload for TournamentController.TournamentUpdated; it forwards the
        /// bracket to the overload below.
        /// </summary>
        protected void TournamentTreeUpdated(TournamentUpdateMessage obj)
        {
            TournamentTreeUpdated(obj.Tournament);
        }

        protected void TournamentTreeUpdated(Domain.Tournament tournament)
        {
            Controller.View.TournamentTreeController.UpdateTree(tournament);

            Debug.Log(string.Format(
                "TournamentTreeUpdated, TournamentController.Instance.IsReadyForGame={0}, _readyMessageSent={1}",
                MonoSingleton<TournamentController>.Instance.IsReadyForGame, _readyMessageSent));
            // Second route to MatchReady, taken when TournamentController already reports the
            // player ready at the time of a bracket update.
            if (!_readyMessageSent && MonoSingleton<TournamentController>.Instance.IsReadyForGame)
            {
                MonoSingleton<PokerApp>.Instance.Execute(OperationCode.MatchReady)
                    .AddResponder(new Responder<PokerRemoteCommand>(OnMatchReadySuccess, OnMatchReadyFault));
                _readyMessageSent = true;
            }
        }

        #region OnBackButtonClicked

        private void OnBackButtonClicked()
        {
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ButtonTap);
            _forfeitWindow = MonoSingleton<PopUpController>.Instance.CreatePopUp<VerificationWindowController>(
                new VerificationWindowParams(AppConfig.TextsConfig.Config.TournamentSceneStrings.TournamentForfeitWindowTitle,
                    AppConfig.TextsConfig.Config.TournamentSceneStrings.TournamentForfeitWindowDescription,
                    AppConfig.TextsConfig.Config.TournamentSceneStrings.TournamentForfeitWindowOkButton,
                    AppConfig.TextsConfig.Config.TournamentSceneStrings.TournamentForfeitWindowCancelButton));

            _forfeitWindow.Closed += OnForfeitWindowClosed;
            // Removing the listeners while the dialog is open stops further button clicks from
            // opening more dialogs; the Android back handler stays registered.
            Controller.View.BackButton.PointerClick.RemoveAllListeners();
        }

        /// <summary>
        /// Confirming quits the tournament and loads the lobby; cancelling restores the back button
        /// listener that OnBackButtonClicked removed.
        /// </summary>
        private void OnForfeitWindowClosed(PopUpWindowController obj)
        {
            var window = (VerificationWindowController)obj;
            obj.Closed -= OnForfeitWindowClosed;
            if (window.Result.IsConfirmed)
            {
                Debug.Log(string.Format("OnForfeitWindowClosed in WaitForPlayersState called OperationCode.Quit"));
                MonoSingleton<TournamentController>.Instance.QuitTournament();
                UIManager.Load(typeof(LobbySceneController));
            }
            else
            {
                Controller.View.BackButton.PointerClick.AddListener(OnBackButtonClicked);
            }
        }

        #endregion
    }
}
