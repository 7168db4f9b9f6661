/*
 * Shows the empty-inbox message and button for either the gifts tab or the challenges tab. A press
 * closes all popups and then opens the Facebook connect window for logged-out players, the friends
 * menu in gift mode, or the play-with-friends menu otherwise.
 */
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.UI.Components;
using PokerKO.UI.Game;
using PokerKO.UI.Lobby.Submenus;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Components
{
    public sealed class EmptyInboxIndicator : MGComponent
    {
        [SerializeField]
        private Text _text;

        [SerializeField]
        private TextedButton _button;

        private bool _isGiftState;

        protected override void OnStart()
        {
            base.OnStart();
            _button.Button.PointerClick.AddListener(OnButtonCicked);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _button.Button.PointerClick.RemoveListener(OnButtonCicked);
        }

        public void SetState(bool isGiftState)
        {
            // The state is kept so the click handler can open the matching menu; true selects the
            // gift texts and false the challenge texts.
            _isGiftState = isGiftState;
            _text.text = !isGiftState ? AppConfig.TextsConfig.Config.InboxStrings.NoChallengesText : AppConfig.TextsConfig.Config.InboxStrings.NoGiftsText;
            _button.Text.text = !isGiftState ? AppConfig.TextsConfig.Config.InboxStrings.NoChallengesButton : AppConfig.TextsConfig.Config.InboxStrings.NoGiftsButton;
        }

        private void OnButtonCicked()
        {
            // Login is checked first, so a logged-out player gets the connect window whichever
            // state is set.
            MonoSingleton<PopUpController>.Instance.CloseAllWindows();
            if (!AppModel.Instance.GameSettings.IsLoggedIn)
            {
                MonoSingleton<PopUpController>.Instance.CreateFBConnectWindow();
            }
            else if (_isGiftState)
            {
                MonoSingleton<PopUpController>.Instance.CreateOverlayWindowWithModel<LobbyFriendsSubMenu>(GameFactory.CreateLobbyFriendsSubMenuModel(true));
            }
            else
            {
                MonoSingleton<PopUpController>.Instance.CreateOverlayWindowWithModel<LobbyPlayWithFriendsSubMenu>(GameFactory.CreateLobbyPlayWithFriendsSubMenuModel());
            }
        }
    }
}
