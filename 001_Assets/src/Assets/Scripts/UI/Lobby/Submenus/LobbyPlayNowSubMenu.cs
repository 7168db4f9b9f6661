/*
 * Controls the quick-play window: when it opens, the state machine built in the constructor is put
 * into LobbyPlayNowInitState with this window as its argument. Applying a model clears the
 * opponent side of the view and fills the player side. Each model change enables the buy-in
 * buttons from the model's limits and writes the current buy-in, with thousands separators, into
 * the localised buy-in text. Closing unregisters Close from the Android back-button controller.
 */
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages;
using PokerKO.UI.Components;
using PokerKO.UI.Lobby.Submenus.States;
using UnityEngine;

namespace PokerKO.UI.Lobby.Submenus
{
    public sealed class LobbyPlayNowSubMenu : PopUpWindowControllerWithModel<LobbyPlayNowSubMenuModel>, IStateMachineContainer
    {
        public readonly StateMachine StateMachine;
        [SerializeField]
        internal LobbyPlayNowSubMenuView View;

        public LobbyPlayNowSubMenu()
        {
            // Created in the constructor so the state machine exists before OnPopUpStart applies
            // the first state.
            StateMachine = new StateMachine(this);
        }

        public GameObject GameObject
        {
            get { return gameObject; }
        }

        protected override void OnPopUpStart(params object[] args)
        {
            base.OnPopUpStart(args);
            
            StateMachine.ApplyState<LobbyPlayNowInitState>(this);
            
            SoundManager.Instance.PlayEffect(SoundEffect.WindowOpenClosed);
        }

        protected override void OnClosed()
        {
            base.OnClosed();

            MonoSingleton<AndroidBackButtonController>.Instance.RemoveHandler(Close);
            SoundManager.Instance.PlayEffect(SoundEffect.WindowOpenClosed);
        }

        public void Next(StateCommand previousState)
        {
        }

        #region Event handlers

        protected override void OnPopUpWindowModelApplied(LobbyPlayNowSubMenuModel model)
        {
            base.OnPopUpWindowModelApplied(model);

            if(model == null)
                return;

            // SetProfile(false, null) clears the opponent's profile and stats models and leaves
            // the opponent name text unchanged.
            View.SetProfile(false, null);
            View.SetProfile(true, model.Player);
        }

        protected override void OnPopUpWindowModelChanged(LobbyPlayNowSubMenuModel model)
        {
            View.IncreaseBuyInButton.interactable = model.BuyInIncreasable;
            View.DecreaseBuyInButton.interactable = model.BuyInDecreasable;
            View.BuyInText.text = string.Format(AppConfig.TextsConfig.Config.QuickPlayStrings.BuyIn,
                UIService.FormatNumberWithThousandSeperator(model.CurrentBuyIn));
        }

        protected override void OnAndroidBackButtonDown()
        {
			
		}

        #endregion
    }
}
