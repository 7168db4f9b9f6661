/*
 * Lobby ready state used once the player is above level 0. It marks the tutorial as finished in
 * the app model and, when the user is not logged in, opens the Facebook connect window and listens
 * for its closing.
 */
using PokerKO.UI.Components;
using PokerKO.UI.Lobby.States;

namespace PokerKO.UI.Tutorial.Lobby.States
{
    public sealed class TutorialLobbyPostReadyState : LobbyReadyState
    {
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // Set on every start of this state, so each later lobby visit through this state keeps
            // the flag true.
            AppModel.Instance.TutorialFinished = true;
            AppModel.Instance.SetChanged();

            if (!AppModel.Instance.GameSettings.IsLoggedIn)
            {
                PopUpWindowController fbWindow = SyroLio.Core.MonoSingleton<PopUpController>.Instance.CreateFBConnectWindow();

                fbWindow.Closed += OnPendingFacebookWindowClosed;
            }
        }

        private void OnPendingFacebookWindowClosed(PopUpWindowController obj)
        {
            // The handler detaches itself, so the window holds no reference back to this state
            // after it closes.
            obj.Closed -= OnPendingFacebookWindowClosed;

            if (AppModel.Instance.GameSettings.IsLoggedIn)
                return;
        }
    }
}
