/*
 * Ready state for a level-0 player's lobby: it hides the hourly bonus and reports a registration
 * to Adjust. A Play Now click is reported to analytics, clears the button's listeners, subscribes
 * to GameCreated and asks the server to join the tutorial. When the game-created message arrives,
 * the player profile is updated, the handler unsubscribes and the Play Now overlay opens with
 * match settings built from that message.
 */
using PokerKO.Components.AdjustAnalytics;
using PokerKO.Components.AmazonAnalytics;
using PokerKO.Components.FirebaseAnalytics;
using PokerKO.Net;
using PokerKO.Net.Messages;
using PokerKO.TO;
using PokerKO.UI.Components;
using PokerKO.UI.Game;
using PokerKO.UI.Lobby.States;
using PokerKO.UI.Lobby.Submenus;

namespace PokerKO.UI.Tutorial.Lobby.States
{
    public sealed class TutorialLobbyInitialReadyState : LobbyReadyState
    {
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            Controller.View.HourlyBonusController.gameObject.SetActive(false);

            SyroLio.Core.MonoSingleton<AdjustAnalyticsController>.Instance.Registration();
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            // Also removes the handler if the state is released before the game-created message
            // arrives. Removing a handler that is no longer attached does nothing.
            SyroLio.Core.MonoSingleton<PokerApp>.Instance.GameCreated -= OnGameCreated;
        }

        protected override void OnPlayNowSubMenuSelected()
        {
            SyroLio.Core.MonoSingleton<AmazonAnalyticsController>.Instance.TutorialQuickPlayButtonClicked();
            SyroLio.Core.MonoSingleton<FirebaseAnalyticsController>.Instance.TutorialQuickPlayButtonClicked();

            // Clearing every listener makes further Play Now clicks do nothing, so the join
            // request is sent only once.
            Controller.View.PlayNowSubMenu.Button.PointerClick.RemoveAllListeners();
            
            SyroLio.Core.MonoSingleton<PokerApp>.Instance.GameCreated += OnGameCreated;
            SyroLio.Core.MonoSingleton<PokerApp>.Instance.Execute(OperationCode.JoinToTutorial);
        }

        private void OnGameCreated(GameCreatedMessage message)
        {
            AppModel.Instance.PlayerProfile.UpdateProfile(message.Player);
            AppModel.Instance.SetChanged();

            // Unsubscribes after the first message, so a later game creation does not open another
            // overlay.
            SyroLio.Core.MonoSingleton<PokerApp>.Instance.GameCreated -= OnGameCreated;

            SyroLio.Core.MonoSingleton<PopUpController>.Instance.CreateOverlayWindowWithModel<LobbyPlayNowSubMenu>(
                GameFactory.CreateLobbyPlayNowSubMenuModel( GameFactory.CreateMatchSettings(message), true));
        }
    }
}
