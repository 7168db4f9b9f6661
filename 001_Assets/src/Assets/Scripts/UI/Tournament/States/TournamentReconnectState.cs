/*
 * Handles reconnecting to a tournament: it shows a reconnecting popup and asks the server for the
 * current tournament. A failure with no response calls Connect, while a failure that has a
 * response quits the tournament and loads the lobby. On success the tournament data goes to the
 * tournament controller, and the tournament scene loads at once if the active player is still
 * playing. Otherwise the result is fetched first, with the same failure handling, and stored
 * before the scene loads.
 */
using SyroLio.Core;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages.Tournaments;
using PokerKO.UI.Components;
using PokerKO.UI.Game.Components;
using PokerKO.UI.Lobby;
using PokerKO.UI.Tournament.Components;
using UnityEngine;
using Debug = UnityEngine.Debug;
using UIManager = SyroLio.UI.UIManager;

namespace PokerKO.UI.Tournament.States
{
    public class TournamentReconnectState : TournamentState
    {
        private PopUpWindowController _connectionLostPopUp;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _connectionLostPopUp = MonoSingleton<PopUpController>.Instance.CreatePopUp<ReconnectingToTableWindowController>(new object[] { "Reconnecting", "We are trying to reconnect you to your tournament" });
            // Success and failure share one handler, which branches on FinishedWithSuccess.
            MonoSingleton<PokerApp>.Instance.Execute(OperationCode.GetTournament).
                                  AddResponder(new Responder<PokerRemoteCommand>(OnGetTournamentCommandFinished, OnGetTournamentCommandFinished));
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            UnscheduleUpdate();
            // Closing the popup here keeps it from outliving the state.
            if (_connectionLostPopUp != null)
            {
                _connectionLostPopUp.Close();
            }
        }

        private void OnGetTournamentCommandFinished(PokerRemoteCommand obj)
        {
            if (!obj.FinishedWithSuccess)
            {
                // A missing response leads to Connect rather than quitting; a response carrying an
                // error quits and returns to the lobby.
                if (obj.Response == null)
                    MonoSingleton<PokerApp>.Instance.Connect();                    
                else
                {
                    Debug.Log(string.Format("OnGetTournamentCommandFinished in TournamentReconnectState called OperationCode.Quit, command ={0}", obj.Serialize(true)));
                    MonoSingleton<TournamentController>.Instance.QuitTournament();
                    UIManager.Load(typeof(LobbySceneController));
                }                
            }
            else
            {
                TournamentUpdateMessage message = obj.ResponseMessage as TournamentUpdateMessage;
                // Type and update message are stored before any scene loads, so the tournament
                // scene can read them.
                MonoSingleton<TournamentController>.Instance.GameType = message.Tournament.Type;                
                MonoSingleton<TournamentController>.Instance.TournamentUpdateMessage = message;
                // Only the id is filled in, which is all the still-playing check is given.
                Domain.Person player = new Domain.Person() { Id = AppModel.Instance.ActivePlayerId };
                if (message.Tournament.IsStillPlaying(player))
                    UIManager.Load(typeof(TournamentSceneController));
                else
                    MonoSingleton<PokerApp>.Instance.Execute(OperationCode.GetTournamentResult).
                                            AddResponder(new Responder<PokerRemoteCommand>(OnGetTournamentResultCommandFinished, OnGetTournamentResultCommandFinished));                
            }
        }

        private void OnGetTournamentResultCommandFinished(PokerRemoteCommand obj)
        {
            if (!obj.FinishedWithSuccess)
            {
                // A TournamentNotFinished code means play is still going, so the scene loads
                // without a result message.
                if (obj.Response != null && (int)PokerReturnCode.TournamentNotFinished == obj.Response.ReturnCode)
                {
                    UIManager.Load(typeof(TournamentSceneController));                                        
                }
                else
                {
                    if (obj.Response == null)
                        MonoSingleton<PokerApp>.Instance.Connect();
                    else
                    {
                        Debug.Log(string.Format("OnGetTournamentResultCommandFinished in TournamentReconnectState called OperationCode.Quit, command ={0}", obj.Serialize(true)));
                        MonoSingleton<TournamentController>.Instance.QuitTournament();
                        UIManager.Load(typeof(LobbySceneController));
                    }
                }                
            }
            else
            {
                TournamentResultMessage message = obj.ResponseMessage as TournamentResultMessage;
                Debug.Log(string.Format("OnGetTournamentResultCommandFinished TournamentResultMessage={0}", message.Serialize(true)));
                // Stored before the load so the scene can show the result.
                MonoSingleton<TournamentController>.Instance.TournamentResultMessage = message;
                UIManager.Load(typeof(TournamentSceneController));                
            }
        }
    }
}
