/*
 * After the regular game init runs, resets the tutorial step index to 0 and builds the tutorial
 * overlay on the game view's canvas. It then disables the lobby, settings, store, joker, chat,
 * both stats buttons and the remaining-cards button, so the user can only act where the tutorial
 * leads.
 */
using SyroLio.Core;
using PokerKO.UI.Game.CardPlayer.Strategies;
using PokerKO.UI.Game.States;

namespace PokerKO.UI.Tutorial.Game.States
{
    public sealed class TutorialGameInitState : GameInitState
    {
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            Controller.View.LobbyButton.interactable = false;
            // The index is reset before the canvas is created, so every tutorial match starts
            // again from the first step.
            MonoSingleton<TutorialManager>.Instance.CurrentStateIndex = 0;
            MonoSingleton<TutorialManager>.Instance.CreateTutorialCanvas(Controller.View.Canvas);

            Controller.View.SettingsSubMenu.interactable = false;
            Controller.View.TopPanelInfo.StoreButtonController.Model.SetInteractable(false);
            Controller.View.TopPanelInfo.StoreButtonController.Model.SetChanged();
            Controller.View.JokerController.JokerButton.Button.interactable = false;
            Controller.View.UserCardPlayerController.ChatPanelController.ChatButton.Button.interactable = false;
            Controller.View.UserCardPlayerController.ProfilePanelController.StatsButton.interactable = false;
            Controller.View.EnemyCardPlayerController.ProfilePanelController.StatsButton.interactable = false;
            // This turns off the button component itself rather than its interactable flag.
            Controller.View.RemainingCardsPanelController.Button.enabled = false;
        }
    }
}
