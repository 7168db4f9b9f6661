/*
 * Application state that re-establishes a login. On start it shows a reconnecting popup if the
 * current scene is the game table, and a login window otherwise. It then starts the controller's
 * login and switches to AppReadyState when that login command succeeds. The popup it created is
 * closed when the state releases its resources, so any way out of the state removes it.
 */
using DG.Tweening;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.UI.Components;
using PokerKO.UI.Lobby.Components;
using UnityEngine;

namespace PokerKO.States
{
    public class AppLoginState : AppState
    {
        private PopUpWindowController _connectionLostPopUp;

        public AppLoginState()
        {
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            if (UIManager.CurrentSceneController is PokerKO.UI.Game.GameSceneController)
            {
                _connectionLostPopUp = PopUpController.Instance.CreatePopUp<PokerKO.UI.Game.Components.ReconnectingToTableWindowController>("Internet connection is lost", "We are trying to reconnect you to table");
            }
            else
            {
                _connectionLostPopUp = PopUpController.Instance.CreatePopUp<LoginWindowController>(GetLoginWindowControllerParams());
            }

            // Only a success handler is passed to this Responder, unlike the two-handler
            // responders used elsewhere in this code.
            Controller.Login().AddResponder(new Responder<StateCommand>(OnLoginCommandSuccess));
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            if(null != _connectionLostPopUp) { _connectionLostPopUp.Close(); }
        }

        protected virtual LoginWindowControllerParams GetLoginWindowControllerParams()
        {
            // Uses the literal caption whenever the texts config has not been set.
            string windowTitle = AppConfig.TextsConfig.Config != null ? AppConfig.TextsConfig.Config.ConnectionWindowStrings.ConnectionNotYetEstablishedWindowCaption : "NO SIGNAL";
            return new LoginWindowControllerParams(windowTitle);
        }

        private void OnLoginCommandSuccess(StateCommand command)
        {
            Controller.StateMachine.ApplyState<AppReadyState>();
        }
    }
}
