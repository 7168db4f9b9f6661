/*
 * Drives one row of the app-friends list by binding an AppFriendItemCellModel to name, level,
 * profile and stats widgets and to ask and send gift buttons. Two gift flags on the bound profile
 * decide each button's interactability, text color and glow: CanSendGift for ask and
 * CanReceiveGift for send. Clicking a button clears its flag before raising RequestGiftClicked or
 * SendGiftClicked. A long press lifts the cell under its Canvas to show stats, and releasing the
 * pointer puts it back under the parent saved at start.
 */
using System;
using PokerKO.Domain;
using PokerKO.UI.Components;
using PokerKO.UI.Components.Table;
using PokerKO.UI.Game.Components;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Components.AppFriendItem
{
    /// <summary>
    ///     Appfriend table cell controller
    /// </summary>
    public sealed class AppFriendItemCell : TableCellController<AppFriendItemCellModel>
    {
        #region Events

        /// <summary>
        /// Raised with this cell after the send button has already cleared CanReceiveGift on the
        /// bound profile.
        /// </summary>
        public event Action<AppFriendItemCell> SendGiftClicked;
        /// <summary>
        /// Raised with this cell after the ask button has already cleared CanSendGift on the bound
        /// profile.
        /// </summary>
        public event Action<AppFriendItemCell> RequestGiftClicked;

        #endregion

        #region Serialized Fields

        [SerializeField]
        private GameObject _giftingPanel;

        [SerializeField]
        private ExtendedButton _askButton;

        [SerializeField]
        private ExtendedButton _sendButton;

        [SerializeField]
        private Image _askButtonGlow;

        [SerializeField]
        private Image _sendButtonGlow;

        [SerializeField]
        private ExtendedText _name;

        [SerializeField]
        private Text _level;

        [SerializeField]
        private Text _askButtonText;

        [SerializeField]
        private Text _sendButtonText;

        [SerializeField]
        private ProfileController _profileController;

        [SerializeField]
        private AppFriendStatsController _playerStatsController;

        [SerializeField]
        private GameObject _levelPanel;

        #endregion

        #region Private Fields

        /// <summary>
        /// Parent captured in OnStart; OnPointerReleased returns the cell here after a long press
        /// has moved it under the Canvas.
        /// </summary>
        private Transform _defaultParent;

        #endregion

        #region Private Methods

        protected override void OnStart()
        {
            base.OnStart();
            // Captured before any long press can reparent the cell, so it records the list's own
            // parent.
            _defaultParent = transform.parent;
            _askButton.PointerClick.AddListener(OnAskButtonClicked);
            _sendButton.PointerClick.AddListener(OnSendButtonClicked);
            Button.LongPress.AddListener(OnLongPress);
            Button.PointerUp.AddListener(OnPointerReleased);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _askButton.PointerClick.RemoveAllListeners();
            _sendButton.PointerClick.RemoveAllListeners();
        }

        protected override void OnCellModelChanged(AppFriendItemCellModel cellModel)
        {
            // OnApplyEmptyCellModel may have hidden both panels, so binding a real model turns
            // them back on.
            _giftingPanel.SetActive(true);
            _levelPanel.SetActive(true);
            // Ask pairs with CanSendGift and send with CanReceiveGift; OnGiftAsked, OnGiftSent and
            // AdjustButtonColors use the same pairing.
            _askButton.interactable = cellModel.FacebookFriendProfile.CanSendGift;
            _sendButton.interactable = cellModel.FacebookFriendProfile.CanReceiveGift;
            _name.SetText(cellModel.FacebookFriendProfile.UserName);
            _profileController.Model = cellModel.FacebookFriendProfile;
            _playerStatsController.Model = cellModel.FacebookFriendProfile;
            // FriendLevel is a format string whose first placeholder receives the level number.
            _level.text = string.Format(AppConfig.TextsConfig.Config.FriendsSubmenuStrings.FriendLevel, cellModel.FacebookFriendProfile.Stats.Level);
            _askButtonText.text = AppConfig.TextsConfig.Config.FriendsSubmenuStrings.Ask;
            _sendButtonText.text = AppConfig.TextsConfig.Config.FriendsSubmenuStrings.Send;
            AdjustButtonColors();
        }

        protected override void OnApplyEmptyCellModel()
        {
            _giftingPanel.SetActive(false);
            _name.SetText(string.Empty);
            _profileController.Model = null;
            _levelPanel.SetActive(false);
        }

        /// <summary>
        /// Public so callers can mark the ask as done without a click. The flag is written to the
        /// profile, so a later OnCellModelChanged for the same profile keeps the button disabled.
        /// </summary>
        public void OnGiftAsked()
        {
            _askButton.interactable = false;
            CellModel.FacebookFriendProfile.CanSendGift = false;
            AdjustButtonColors();
        }

        public void OnGiftSent()
        {
            _sendButton.interactable = false;
            CellModel.FacebookFriendProfile.CanReceiveGift = false;
            AdjustButtonColors();
        }

        private void OnAskButtonClicked()
        {
            // Local state changes before the event, so listeners already see CanSendGift as false.
            OnGiftAsked();
            RequestGiftClicked.SafeInvoke(this);
        }

        private void OnSendButtonClicked()
        {
            OnGiftSent();
            SendGiftClicked.SafeInvoke(this);
        }

        private void AdjustButtonColors()
        {
            // An available action shows white text and its glow; a used one shows kLoserHandColor
            // and no glow.
            _askButtonText.color = CellModel.FacebookFriendProfile.CanSendGift ? Color.white : AppConfig.ColorsConfig.kLoserHandColor;
            _sendButtonText.color = CellModel.FacebookFriendProfile.CanReceiveGift ? Color.white : AppConfig.ColorsConfig.kLoserHandColor;
            _askButtonGlow.enabled = CellModel.FacebookFriendProfile.CanSendGift;
            _sendButtonGlow.enabled = CellModel.FacebookFriendProfile.CanReceiveGift;
        }

        private void OnLongPress()
        {
            // Moving under the nearest parent Canvas takes the cell out of its list parent.
            // SetParent keeps the world position by default, so the cell does not jump on screen.
            transform.SetParent(transform.GetComponentInParent<Canvas>().transform);
            _playerStatsController.gameObject.SetActive(true);
            _levelPanel.SetActive(false);
        }

        private void OnPointerReleased()
        {
            transform.SetParent(_defaultParent);
            // After returning, the cell sits at its parent's origin, dropping the local offset it
            // had under the Canvas.
            transform.localPosition = Vector3.zero;
            _playerStatsController.gameObject.SetActive(false);
            _levelPanel.SetActive(true);
        }

        #endregion
    }
}
