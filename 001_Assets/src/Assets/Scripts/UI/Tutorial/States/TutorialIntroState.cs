/*
 * Opens the tutorial intro popup. When the popup closes, the step sends Ready to the server and
 * finishes at once, without waiting for the reply. A failed Ready is handled by either
 * reconnecting or going back to the lobby scene. Release removes the close handler if the popup
 * was created.
 */
using SyroLio.Core;
using PokerKO.Net;
using PokerKO.UI.Components;
using PokerKO.UI.Game;
using PokerKO.UI.Lobby;
using PokerKO.UI.Tutorial.Components;

namespace PokerKO.UI.Tutorial.States
{
    public sealed class TutorialIntroState : TutorialState
    {
        PopUpWindowController _informationWindow;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            _informationWindow = MonoSingleton<PopUpController>.Instance.CreatePopUp<TutorialIntroGameController>();
            _informationWindow.Closed += OnInformationClosed;
        }

        protected override void OnReleaseResourcesWithModel()
        {
            base.OnReleaseResourcesWithModel();

            if (null != _informationWindow)
            {
                _informationWindow.Closed -= OnInformationClosed;
            }
        }

        private void OnInformationClosed(PopUpWindowController obj)
        {
            // The handler detaches itself, so the later removal during release finds nothing left
            // to remove.
            obj.Closed -= OnInformationClosed;

            // Notify that we are ready
            MonoSingleton<PokerApp>.Instance.Execute(OperationCode.Ready)
                .AddResponder(new Responder<Net.Commands.PokerRemoteCommand>(OnReadySuccess, OnReadyFault));

            // Runs right after the request is sent, so the tutorial moves on whether or not Ready
            // succeeds.
            FinishCommand(true);
        }

        /// <summary>
        /// Success needs no action, because the step has already finished.
        /// </summary>
        private void OnReadySuccess(Net.Commands.PokerRemoteCommand obj)
        {
        }

        private void OnReadyFault(Net.Commands.PokerRemoteCommand obj)
        {
            // Two failure cases are handled: no response at all while the game scene is showing,
            // which reconnects, and a game-not-active return code, which logs the response and
            // loads the lobby. Any other fault is ignored.
            if ((SyroLio.UI.UIManager.CurrentSceneController is GameSceneController && obj.Response == null) ||
                (obj.Response != null && obj.Response.ReturnCode == (int)PokerReturnCode.GameIsNotInActiveState))
            {
                if (obj.Response == null)
                {
                    MonoSingleton<PokerApp>.Instance.Connect();
                }
                else
                {
                    UnityEngine.Debug.Log(
                        $"TutorialIntroState.OnReadyFault, response = {JSonSerializer.Serialize(obj.Response, true)}");

                    SyroLio.UI.UIManager.Load(typeof(LobbySceneController));
                }
            }
        }
    }
}
