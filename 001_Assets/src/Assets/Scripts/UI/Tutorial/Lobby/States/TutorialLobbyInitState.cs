/*
 * After the regular lobby init, sets the labels of five lobby items from the configured strings.
 * For a level-0 player it then lays a tutorial back panel over the lobby canvas, lifts the Play
 * Now item above that panel and opens the tutorial intro overlay. The daily-bonus step is skipped,
 * and the strategy goes straight to the ready state.
 */
using PokerKO.UI.Components;
using PokerKO.UI.Lobby.States;
using PokerKO.UI.Tutorial.Components;

namespace PokerKO.UI.Tutorial.Lobby.States
{
    public sealed class TutorialLobbyInitState : LobbyInitState
    {
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            Controller.View.InboxSubMenu.Text.text = AppConfig.TextsConfig.Config.LobbySceneStrings.Inbox;
            Controller.View.PlayNowSubMenu.Text.text = AppConfig.TextsConfig.Config.LobbySceneStrings.Quickplay;
            Controller.View.FriendsSubMenu.Text.text = AppConfig.TextsConfig.Config.LobbySceneStrings.Friends;
            Controller.View.PlayWithFriendsSubMenu.Text.text =
                AppConfig.TextsConfig.Config.LobbySceneStrings.PlayWithFriends;
            Controller.View.TournamentText.text = AppConfig.TextsConfig.Config.LobbySceneStrings.Tournament;

            if (AppModel.Instance.PlayerProfile.Stats.Level == 0)
            {
                TutorialBackPanelController tutorialBackPanel = SyroLio.UI.PrefabFactory.CreateInstance<TutorialBackPanelController>();
                tutorialBackPanel.transform.SetParent(Controller.View.Canvas.transform, false);
                // The panel is added as the last sibling first, so the Play Now item moved after
                // it draws on top of it and stays the only lobby item left above the panel.
                tutorialBackPanel.transform.SetAsLastSibling();

                // Re-parenting to the canvas with the default world-position setting keeps the
                // item where it is on screen while taking it out of its old container.
                Controller.View.PlayNowSubMenu.transform.SetParent(Controller.View.Canvas.transform);
                Controller.View.PlayNowSubMenu.transform.SetAsLastSibling();

                SyroLio.Core.MonoSingleton<PopUpController>.Instance.CreateOverlayWindow<TutorialIntroLobbyController>();
            }
        }

        protected override void ApplyDailyBonusOrReady()
        {
            Controller.Strategy.ApplyReadyState();
        }
    }
}
