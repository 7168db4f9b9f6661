/*
 * Selection state of the Play Now submenu. It resets the view to the buy-in panel with ghost
 * opponent stats, wires the play, close and buy-in buttons, and registers Close with the Android
 * back-button handler. Every listener and the back handler added in OnStart are removed in
 * OnReleaseResourcesWithModel. Pressing play hides the buy-in panel and close button and moves to
 * LobbyPlayNowLookingForOpponentState.
 */
using SyroLio.Core;
using SyroLio.States;
using PokerKO.UI.Components;

namespace PokerKO.UI.Lobby.Submenus.States
{
    public sealed class LobbyPlayNowInitState : SyroLio.States.StateWithTypeCommand<LobbyPlayNowSubMenu>
    {
        #region Override StateWithTypeCommand

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            Controller.Model.SetChanged();

            Controller.View.PlayButton.Button.PointerClick.AddListener(OnPlayButtonClicked);
            Controller.View.CloseButton.PointerClick.AddListener(Controller.Close);

            Controller.View.IncreaseBuyInButton.PointerClick.AddListener(OnBuyInIncreaseClicked);
            Controller.View.DecreaseBuyInButton.PointerClick.AddListener(OnBuyInDecreaseClicked);

            Controller.View.CloseButton.gameObject.SetActive(true);
            Controller.View.ProgressPanel.SetActive(false);
            Controller.View.OpponentGhostStats.SetActive(true);
            Controller.View.OpponentStats.SetActive(false);

            Controller.View.BuyInPlayPanel.SetActive(true);

            Controller.View.PlayButton.Text.text = AppConfig.TextsConfig.Config.QuickPlayStrings.PlayButton;
            Controller.View.Caption.text = AppConfig.TextsConfig.Config.QuickPlayStrings.Caption;

            Controller.View.OpponentName.text = string.Empty;

            Controller.View.GhostStatsText.SetActive(true);
            Controller.View.GhostStatsSandClock.SetActive(false);
            Controller.View.AnimatedBackground.SetActive(true);
            Controller.View.TitleGameObject.SetActive(Controller.PopUpWindowModel.IsTitleVisible);

            MonoSingleton<AndroidBackButtonController>.Instance.AddHandler(Controller.Close);


            // Existing MatchSettings mean a match is already known. Play is then pressed
            // automatically, and the search state passes straight on to game start.
            if(null != Controller.PopUpWindowModel.MatchSettings)
            {
                OnPlayButtonClicked();
            }
        }

        protected override void OnReleaseResourcesWithModel()
        {
            base.OnReleaseResourcesWithModel();

            // Removes the same delegate registered in OnStart, so the back button stops closing
            // the submenu once this state is left.
            MonoSingleton<AndroidBackButtonController>.Instance.RemoveHandler(Controller.Close);

            Controller.View.PlayButton.Button.PointerClick.RemoveAllListeners();
            Controller.View.CloseButton.PointerClick.RemoveAllListeners();

            Controller.View.IncreaseBuyInButton.PointerClick.RemoveAllListeners();
            Controller.View.DecreaseBuyInButton.PointerClick.RemoveAllListeners();
        }

        #endregion


        #region Control handlers

        private void OnBuyInIncreaseClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);

            // No limit is checked here; any bound on the buy-in is left to IncreaseBuyIn and
            // DecreaseBuyIn.
            Controller.PopUpWindowModel.IncreaseBuyIn();
            Controller.PopUpWindowModel.SetChanged();
        }

        private void OnBuyInDecreaseClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);

            Controller.PopUpWindowModel.DecreaseBuyIn();
            Controller.PopUpWindowModel.SetChanged();
        }

        private void OnPlayButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);

            // The buy-in panel and close button are hidden before the switch, so the stake cannot
            // be changed and closing is not offered during the search.
            Controller.View.BuyInPlayPanel.SetActive(false);
            Controller.View.CloseButton.gameObject.SetActive(false);

            Controller.View.OpponentName.text = AppConfig.TextsConfig.Config.QuickPlayStrings.WaitingForOpponent;

            Controller.StateMachine.ApplyState<LobbyPlayNowLookingForOpponentState>(Controller);
        }

        #endregion
    }
}
