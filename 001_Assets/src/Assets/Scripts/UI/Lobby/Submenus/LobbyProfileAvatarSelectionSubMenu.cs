/*
 * Shows a table of avatars and lets the player pick one after confirming in a verification pop-up.
 * Click handlers are attached to cells when the pop-up starts and whenever cells scroll into view,
 * and they are detached when it closes. Choosing the URL avatar while not logged in opens the
 * Facebook connect window instead, and the table is reloaded when that window closes. On
 * confirmation the chosen avatar is written to the player profile, sent to the server, and the
 * menu closes.
 */
using System.Collections.Generic;
using SyroLio.Core;
using PokerKO.Domain;
using PokerKO.UI.Components;
using PokerKO.UI.Components.Table;
using PokerKO.UI.Lobby.Components.AvatarItem;
using PokerKO.UI.Game;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Submenus
{
    public sealed class LobbyProfileAvatarSelectionSubMenu : PopUpWindowController
    {
        [SerializeField]
        Table _table;
        [SerializeField]
        Text _avatarSelectionText;
        [SerializeField]
        ExtendedButton _closeButton;

        /// <summary>
        /// Avatar from the last click, read when the verification window reports its result.
        /// </summary>
        AvatarType _selectedAvatar; 
        VerificationWindowController _verificationWindow;

        protected override void OnStart()
        {
            base.OnStart();
            _avatarSelectionText.text = AppConfig.TextsConfig.Config.AvatarSelectionStrings.Caption;
            // The table model is built once here, and OnReleaseResources clears it.
            _table.Model = new TableModel(UIService.CreateAvatarSelectionDataProvider(), 1, typeof(AvatarItemCompositeCell));
            _table.CellsBecameVisible += OnCellsBecameVisible;
            _closeButton.PointerClick.AddListener(Close);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _table.Model = null;
            _table.CellsBecameVisible -= OnCellsBecameVisible;
            _closeButton.PointerClick.RemoveAllListeners();
        }

        protected override void OnPopUpStart(params object[] args)
        {
            base.OnPopUpStart(args);
            // Scrolls back to the top on each opening; a normalized y of 1 is the top of a
            // ScrollRect.
            _table.View.ScrollRect.normalizedPosition = new Vector2(0f, 1f);
            foreach (var item in _table.GetVisibleViewsList())
            {
                item.Clicked -= OnAvatarClicked;
                item.Clicked += OnAvatarClicked;
            }
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed);
        }

        protected override void OnClosed()
        {
            base.OnClosed();
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed);
            foreach (var item in _table.GetVisibleViewsList())
            {
                item.Clicked -= OnAvatarClicked;
            }
            if (null != _verificationWindow)
            {
                // The handler is detached before closing, so this close does not run the
                // confirmation logic.
                _verificationWindow.Closed -= OnVerificationWindowClosed;
                _verificationWindow.Close();
            }
        }

        void OnCellsBecameVisible(IEnumerable<TableCell> obj)
        {
            foreach (var cell in obj)
            {
                cell.Clicked -= OnAvatarClicked;
                cell.Clicked += OnAvatarClicked;
            }
        }

        void OnAvatarClicked(TableCell obj)
        {
            var selectedAvatar = ((AvatarItemCell)obj).CellModel.AvatarSubType;
            // The URL avatar needs a Facebook login; without one, the connect window opens and no
            // avatar is chosen.
            if (selectedAvatar == AvatarType.Url && !AppModel.Instance.GameSettings.IsLoggedIn)
            {
                var popUp = MonoSingleton<PopUpController>.Instance.CreateFBConnectWindow();
                popUp.Closed += OnFBLoggedIn;
                return;
            }

            _verificationWindow = MonoSingleton<PopUpController>.Instance.CreatePopUp<VerificationWindowController>(new VerificationWindowParams(AppConfig.TextsConfig.Config.AvatarSelectionStrings.VerificationWindowCaption,
                AppConfig.TextsConfig.Config.AvatarSelectionStrings.VerificationWindowText, AppConfig.TextsConfig.Config.AvatarSelectionStrings.VerificationWindowOkButton,
                AppConfig.TextsConfig.Config.AvatarSelectionStrings.VerificationWindowCancelButton));

            _verificationWindow.Closed += OnVerificationWindowClosed;
            // Stored after the window opens; only OnVerificationWindowClosed reads it.
            _selectedAvatar = selectedAvatar;
        }

        void OnVerificationWindowClosed(PopUpWindowController obj)
        {
            var verificationWindow = (VerificationWindowController)obj;
            obj.Closed -= OnVerificationWindowClosed;
            // Cancelling leaves the profile unchanged and the menu open.
            if (verificationWindow.Result.IsConfirmed)
            {
                AppModel.Instance.PlayerProfile.SetNewAvatar(_selectedAvatar, string.Empty);
                AppModel.Instance.PlayerProfile.SetChanged();
                GameService.UpdateRemoteProfile();
                Close();
            }
        }

        void OnFBLoggedIn(PopUpWindowController obj)
        {
            obj.Closed -= OnFBLoggedIn;
            // Reloading rebuilds the cells once the connect window closes, whether or not the
            // login succeeded.
            _table.ReloadTable();
        }

    }
}
