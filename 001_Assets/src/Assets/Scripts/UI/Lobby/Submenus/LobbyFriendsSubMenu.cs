/*
 * Runs the lobby friends pop-up. It shows two tables: friends already in the app, with a gift send
 * or request per friend and for all at once, and friends outside the app, who can be picked and
 * invited through a Facebook game request. On opening it resets the selection, puts the controls
 * in the non-zero layout and waits for the friend list. After the list loads it refreshes the item
 * counts, picks the layout after 0.05 s and attaches the table models 0.5 s later, which also sets
 * the bulk buttons. Non-app selection is stored as a select-all flag plus the IDs whose state
 * differs from that flag, so rows that were never shown need no state of their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyroLio.Core;
using SyroLio.Net.Facebook;
using SyroLio.Net.Facebook.Commands;
using SyroLio.UI;
using PokerKO.Components.AmazonAnalytics;
using PokerKO.Components.FirebaseAnalytics;
using PokerKO.Net;
using PokerKO.Net.Messages.Gifts;
using PokerKO.UI.Components;
using PokerKO.UI.Components.Table;
using PokerKO.UI.Lobby.Components.AppFriendItem;
using PokerKO.UI.Lobby.Components.NonAppFriendItem;
using PokerKO.UI.Lobby.Submenus.Commands;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Submenus
{
    public sealed class LobbyFriendsSubMenu : PopUpWindowControllerWithModel<LobbyFriendsSubMenuModel>
    {
        [SerializeField]
        private Text _caption;

        [SerializeField]
        private Text _inviteText;

        [SerializeField]
        private Text _sendAllText;

        [SerializeField]
        private Text _askAllText;

        [SerializeField]
        private ExtendedButton _closeButton;

        [SerializeField]
        private ExtendedButton _sendGiftsAllButton;

        [SerializeField]
        private ExtendedButton _requestGiftsAllButton;

        [SerializeField]
        private TextedButton _selectAllButton;

        [SerializeField]
        private Image _selectAllCheckImage;

        [SerializeField]
        private ExtendedButton _inviteButton;

        [SerializeField]
        private RectTransform _scrollBarTransform;

        [SerializeField]
        private Transform _zeroModeScrollBarSpot;

        [SerializeField]
        private Transform _nonZeroModeScrollBarSpot;

        [SerializeField]
        private Transform _zeroModeInviteButtonSpot;

        [SerializeField]
        private Transform _nonZeroModeInviteButtonSpot;

        [SerializeField]
        private Transform _zeroModeSelectAllButtonSpot;

        [SerializeField]
        private Transform _nonZeroModeSelectAllButtonSpot;

        [SerializeField]
        private InputField _searchInputField;

        [SerializeField]
        private GameObject _nonZeroModeGameObject;

        [SerializeField]
        private Table _appFriendsTable;

        [SerializeField]
        private Table _nonAppFriendsTable;

        [SerializeField]
        private Transform _zeroModeNonAppFriendsTableSpot;

        [SerializeField]
        private Transform _nonZeroModeNonAppFriendsTableSpot;

        /// <summary>
        /// Alpha of the select-all check image while select-all is off; it is fully opaque (1)
        /// while on.
        /// </summary>
        private const float kSelectAllCheckDisabledAlpha = 0.27f;

        /// <summary>
        /// Wires the buttons, table visibility events and search field once, then fills the static
        /// captions from the text config.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            this._closeButton.PointerClick.AddListener(this.Close);
            this._sendGiftsAllButton.PointerClick.AddListener(this.OnSendGiftsAllButtonClicked);
            this._requestGiftsAllButton.PointerClick.AddListener(this.OnRequestGiftsAllButtonClicked);
            this._selectAllButton.Button.PointerClick.AddListener(this.OnSelectAllButtonClicked);
            this._inviteButton.PointerClick.AddListener(this.OnInviteButtonClicked);
            this._appFriendsTable.CellsBecameVisible += this.AppFriendsTableCellsBecameVisible;
            this._nonAppFriendsTable.CellsBecameVisible += this.NonAppFriendsTableCellsBecameVisible;

            // Sets the search placeholder text before onValueChanged is hooked, so this assignment
            // does not reach the filter.
            _searchInputField.text = AppConfig.TextsConfig.Config.FriendsSubmenuStrings.Search;

            this._searchInputField.onValueChanged.AddListener(this.OnSearchInputValueChanged);

            this._searchInputField.onEndEdit.AddListener(this.OnSearchInputEditEnded);

            _inviteText.text = AppConfig.TextsConfig.Config.FriendsSubmenuStrings.Invite;
            _sendAllText.text = AppConfig.TextsConfig.Config.FriendsSubmenuStrings.SendAll;
            _askAllText.text = AppConfig.TextsConfig.Config.FriendsSubmenuStrings.AskAll;
            _caption.text = AppConfig.TextsConfig.Config.FriendsSubmenuStrings.Caption;
        }

        /// <summary>
        /// Undoes the wiring from OnStart; RemoveAllListeners also drops any other listener
        /// attached to these buttons and the search field.
        /// </summary>
        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            this._closeButton.PointerClick.RemoveAllListeners();
            this._sendGiftsAllButton.PointerClick.RemoveAllListeners();
            this._requestGiftsAllButton.PointerClick.RemoveAllListeners();
            this._selectAllButton.Button.PointerClick.RemoveAllListeners();
            this._inviteButton.PointerClick.RemoveAllListeners();
            this._searchInputField.onValueChanged.RemoveAllListeners();
            this._searchInputField.onEndEdit.RemoveAllListeners();
            this._appFriendsTable.CellsBecameVisible -= this.AppFriendsTableCellsBecameVisible;
            this._nonAppFriendsTable.CellsBecameVisible -= this.NonAppFriendsTableCellsBecameVisible;
        }

        /// <summary>
        /// Runs on every open, so the model's selection state is reset here rather than in the
        /// constructor.
        /// </summary>
        protected override void OnPopUpStart(object[] args)
        {
            base.OnPopUpStart(args);

            // Clears select-all and its exception list together; the two only have meaning as a
            // pair.
            this.PopUpWindowModel.SelectAllButtonSelectionState = false;
            this.PopUpWindowModel.ToggledIdsList.Clear();

            var selectAllCheckImageAlphaVal = this.PopUpWindowModel.SelectAllButtonSelectionState
                ? 1
                : kSelectAllCheckDisabledAlpha;
            this._selectAllCheckImage.color = new Color(1f, 1f, 1f, selectAllCheckImageAlphaVal);

            this._nonZeroModeGameObject.SetActive(true);

            // Removing before adding keeps a single subscription even if an earlier open ended
            // before OnAppFriendsLoaded fired and removed itself.
            this.PopUpWindowModel.AppFriendItemsDataProvider.AppFriendListLoaded -= this.OnAppFriendsLoaded;
            this.PopUpWindowModel.AppFriendItemsDataProvider.AppFriendListLoaded += this.OnAppFriendsLoaded;

            this._requestGiftsAllButton.interactable = true;
            this._sendGiftsAllButton.interactable    = true;

            SoundManager.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);

            this._selectAllButton.Text.text = this.PopUpWindowModel.SelectAllButtonSelectionState
                ? AppConfig.TextsConfig.Config.FriendsSubmenuStrings.UnSelectAll
                : AppConfig.TextsConfig.Config.FriendsSubmenuStrings.SelectAll;

            // Starts in the non-zero layout by default; AdjustTableAndButtonLayout may move
            // everything to the zero-mode spots once the friend count is known.
            this._selectAllButton.transform.SetParent(this._nonZeroModeSelectAllButtonSpot);
            this._selectAllButton.transform.localPosition = Vector3.zero;

            this._inviteButton.transform.SetParent(this._nonZeroModeInviteButtonSpot);
            this._inviteButton.transform.localPosition = Vector3.zero;

            this._scrollBarTransform.SetParent(this._nonZeroModeScrollBarSpot);
            this._scrollBarTransform.FitToParentSize();

            this._nonAppFriendsTable.transform.SetParent(this._nonZeroModeNonAppFriendsTableSpot);
            (this._nonAppFriendsTable.transform as RectTransform).FitToParentSize();

            // Once the friend list has finished loading, the command's responder starts the count
            // update and delayed layout chain in OnFriendListLoaded.
            MonoCommand.ExecuteOn<WaitForFriendListLoadCommand>(this.gameObject, new object[] { this.PopUpWindowModel.FacebookFriendList })
                .AsyncToken.AddResponder(new Responder<StateCommand>(c => this.OnFriendListLoaded(this.PopUpWindowModel)));
        }

        /// <summary>
        /// Unhooks the handlers from cells that are still visible and detaches both table models,
        /// so the next open reattaches them through LoadTableModels.
        /// </summary>
        protected override void OnClosed()
        {
            base.OnClosed();

            SoundManager.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);

            this.PopUpWindowModel.AppFriendItemsDataProvider.AppFriendListLoaded -= this.OnAppFriendsLoaded;

            // Only visible cells are unhooked here; handlers on cells that scrolled out of view
            // stay attached until AppFriendsTableCellsBecameVisible removes and re-adds them.
            foreach (var tableVisibleCell in this._appFriendsTable.GetVisibleViewsList().Cast<AppFriendItemCell>())
            {
                tableVisibleCell.SendGiftClicked -= this.OnFriendSendGiftClicked;
                tableVisibleCell.RequestGiftClicked -= this.OnFriendRequestGiftClicked;
            }

            foreach (var tableVisibleCell in this._nonAppFriendsTable.GetVisibleViewsList().Cast<NonAppFriendItemCell>())
            {
                tableVisibleCell.ToggleClicked -= this.OnNonAppFriendCellToggleClicked;
            }

            this._appFriendsTable.Model = null;
            this._nonAppFriendsTable.Model = null;
        }

        protected override void OnPopUpWindowModelChanged(LobbyFriendsSubMenuModel model)
        {
        }

        /// <summary>
        /// Runs once per subscription because it unsubscribes itself; it hides the non-zero block
        /// unless there are app friends and they are meant to be shown.
        /// </summary>
        private void OnAppFriendsLoaded(AppFriendItemsDataProvider obj)
        {
            obj.AppFriendListLoaded -= this.OnAppFriendsLoaded;

            this._nonZeroModeGameObject.SetActive(this.PopUpWindowModel.IsNonZeroMode &&
                                                  this.PopUpWindowModel.ShowAppFriends);
            this.AdjustTableAndButtonLayout(this.PopUpWindowModel);
        }

        /// <summary>
        /// Updates the total item counts of both providers from the loaded list; IsNonZeroMode
        /// depends on the app-friend count, so this must run before the layout is chosen.
        /// </summary>
        private void OnFriendListLoaded(LobbyFriendsSubMenuModel model)
        {
            model.AppFriendItemsDataProvider.UpdateTotamItemQuantity(model.FacebookFriendList);
            model.NonAppFriendItemsDataProvider.UpdateTotalItemQuantity(model.FacebookFriendList);

            // The layout is chosen after a 0.05 s delay rather than straight away.
            this.ExecuteAfterDelay(
                0.05f, 
                () => this.AdjustTableAndButtonLayout(model));
        }

        /// <summary>
        /// Moves the select-all button, invite button, scroll bar and non-app table to the spots of
        /// one layout. The non-zero spots are used only when app friends exist and ShowAppFriends
        /// is set; for example, zero app friends or ShowAppFriends false gives the zero-mode spots.
        /// </summary>
        private void AdjustTableAndButtonLayout(LobbyFriendsSubMenuModel model)
        {
            if (model.IsNonZeroMode && model.ShowAppFriends)
            {
                this._selectAllButton.transform.SetParent(this._nonZeroModeSelectAllButtonSpot);
                this._selectAllButton.transform.localPosition = Vector3.zero;

                this._inviteButton.transform.SetParent(this._nonZeroModeInviteButtonSpot);
                this._inviteButton.transform.localPosition = Vector3.zero;

                this._scrollBarTransform.SetParent(this._nonZeroModeScrollBarSpot);
                this._scrollBarTransform.FitToParentSize();

                this._nonAppFriendsTable.transform.SetParent(this._nonZeroModeNonAppFriendsTableSpot);
                (this._nonAppFriendsTable.transform as RectTransform).FitToParentSize();
            }
            else
            {
                this._selectAllButton.transform.SetParent(this._zeroModeSelectAllButtonSpot);
                this._selectAllButton.transform.localPosition = Vector3.zero;

                this._inviteButton.transform.SetParent(this._zeroModeInviteButtonSpot);
                this._inviteButton.transform.localPosition = Vector3.zero;

                this._scrollBarTransform.SetParent(this._zeroModeScrollBarSpot);
                this._scrollBarTransform.FitToParentSize();

                this._nonAppFriendsTable.transform.SetParent(this._zeroModeNonAppFriendsTableSpot);
                (this._nonAppFriendsTable.transform as RectTransform).FitToParentSize();
            }

            // The table models are attached 0.5 s after the layout change.
            this.ExecuteAfterDelay(0.5f, this.LoadTableModels);
        }

        /// <summary>
        /// Attaching the models fills the tables, so the bulk buttons are updated only after that.
        /// </summary>
        private void LoadTableModels()
        {
            this._appFriendsTable.Model = this.PopUpWindowModel.AppFriendsTableModel;
            this._nonAppFriendsTable.Model = this.PopUpWindowModel.NonAppFriendsTableModel;

            this.UpdateBulkSendButton();
        }

        /// <summary>
        /// Looks only at currently visible app-friend cells. Ask-all is enabled if any of them has
        /// CanSendGift, and send-all is enabled if any has CanReceiveGift; with no visible cells
        /// both are disabled.
        /// </summary>
        private void UpdateBulkSendButton()
        {
            var currentAppFriendCells = this._appFriendsTable.GetVisibleViewsList().Cast<AppFriendItemCell>().Select(c => c.CellModel).ToList();

            this._requestGiftsAllButton.interactable = currentAppFriendCells.Any(af => af.FacebookFriendProfile.CanSendGift);
            this._sendGiftsAllButton.interactable    = currentAppFriendCells.Any(af => af.FacebookFriendProfile.CanReceiveGift);
        }

        /// <summary>
        /// Cells can become visible again and again as the table scrolls, so each handler is
        /// removed before it is added to keep exactly one subscription per cell.
        /// </summary>
        private void AppFriendsTableCellsBecameVisible(IEnumerable<TableCell> obj)
        {
            foreach (var cell in obj.Cast<AppFriendItemCell>())
            {
                cell.SendGiftClicked -= this.OnFriendSendGiftClicked;
                cell.RequestGiftClicked -= this.OnFriendRequestGiftClicked;
                cell.SendGiftClicked += this.OnFriendSendGiftClicked;
                cell.RequestGiftClicked += this.OnFriendRequestGiftClicked;
            }
        }

        /// <summary>
        /// Restores a non-app row's check state from the shared selection when it scrolls into
        /// view.
        /// </summary>
        private void NonAppFriendsTableCellsBecameVisible(IEnumerable<TableCell> obj)
        {
            foreach (var cell in obj.Cast<NonAppFriendItemCell>())
            {
                cell.ToggleClicked -= this.OnNonAppFriendCellToggleClicked;
                cell.ToggleClicked += this.OnNonAppFriendCellToggleClicked;

                // An ID in the list is an exception to select-all. For example, with select-all on
                // and friend A in the list, A shows unselected (!true); friend B, not listed,
                // shows selected (true).
                var isSelected = this.PopUpWindowModel.ToggledIdsList.Contains(cell.CellModel.FacebookUser.FacebookID)
                    ? !this.PopUpWindowModel.SelectAllButtonSelectionState
                    : this.PopUpWindowModel.SelectAllButtonSelectionState;

                cell.SetSelected(isSelected);
            }
        }

        /// <summary>
        /// Keeps ToggledIdsList holding only the rows whose state differs from select-all. For
        /// example, with select-all on, deselecting A adds A, and selecting A again removes it.
        /// </summary>
        private void OnNonAppFriendCellToggleClicked(NonAppFriendItemCellModel model, bool isSelected)
        {
            if (isSelected != this.PopUpWindowModel.SelectAllButtonSelectionState)
            {
                this.PopUpWindowModel.ToggledIdsList.Add(model.FacebookUser.FacebookID);
            }
            else
            {
                this.PopUpWindowModel.ToggledIdsList.Remove(model.FacebookUser.FacebookID);
            }
        }

        /// <summary>
        /// Sends one gift (request flag false) to this friend's profile ID, then re-evaluates the
        /// bulk buttons from the visible cells.
        /// </summary>
        private void OnFriendSendGiftClicked(AppFriendItemCell cell)
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            PokerApp.Instance.Execute(OperationCode.SendGift, new SendGiftMessage(cell.CellModel.FacebookFriendProfile.Id, false));
            this.UpdateBulkSendButton();
        }

        /// <summary>
        /// Same message as a single send, but with the request flag set, which asks this friend for
        /// a gift.
        /// </summary>
        private void OnFriendRequestGiftClicked(AppFriendItemCell cell)
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            PokerApp.Instance.Execute(OperationCode.SendGift, new SendGiftMessage(cell.CellModel.FacebookFriendProfile.Id, true));
            this.UpdateBulkSendButton();
        }

        /// <summary>
        /// Disables send-all, marks the visible cells as sent, updates the provider's state for all
        /// items, then sends one message covering every app friend in the friend list.
        /// </summary>
        private void OnSendGiftsAllButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);

            this._sendGiftsAllButton.interactable = false;

            foreach (var cell in this._appFriendsTable.GetVisibleViewsList().Cast<AppFriendItemCell>())
            {
                cell.OnGiftSent();
            }
            this.PopUpWindowModel.AppFriendItemsDataProvider.SendGiftAll(false);

            // The ID set comes from the full app-friend list, not from the visible cells or any
            // filter.
            var massRequestIds = this.PopUpWindowModel.AppFriendItemsDataProvider.FacebookFriendList.AppFriendList.Select(af => af.FacebookID).ToArray();
            PokerApp.Instance.Execute(OperationCode.SendMultipleGifts, new SendMultipleGiftsMessage(massRequestIds, false));
        }

        /// <summary>
        /// Mirror of send-all, using the request flag and OnGiftAsked on the visible cells.
        /// </summary>
        private void OnRequestGiftsAllButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);

            this._requestGiftsAllButton.interactable = false;
            
            foreach (var cell in this._appFriendsTable.GetVisibleViewsList().Cast<AppFriendItemCell>())
            {
                cell.OnGiftAsked();
            }
            this.PopUpWindowModel.AppFriendItemsDataProvider.SendGiftAll(true);
            
            var massRequestIds = this.PopUpWindowModel.AppFriendItemsDataProvider.FacebookFriendList.AppFriendList.Select(af => af.FacebookID).ToArray();
            PokerApp.Instance.Execute(OperationCode.SendMultipleGifts, new SendMultipleGiftsMessage(massRequestIds, true));
        }

        /// <summary>
        /// Resolves the selection into concrete non-app friends using the select-all flag and its
        /// exception list, then sends them one Facebook game request.
        /// </summary>
        private void OnInviteButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);

            var invitedFriends = this.PopUpWindowModel.NonAppFriendItemsDataProvider.GetAllToggledNonAppFriends(this.PopUpWindowModel.ToggledIdsList, this.PopUpWindowModel.SelectAllButtonSelectionState);

            // An empty selection returns before the blocker is shown, so no HideBlocker is needed.
            if (invitedFriends.Count == 0)
            {
                return;
            }

            var inviteAbleFriendIds = invitedFriends.Select(u => u.FacebookUser.FacebookID).ToArray();

            UIManager.ShowBlocker();
            // The same handler is given as both responders, so the blocker is hidden whether the
            // request succeeds or fails.
            MonoSingleton<FacebookController>.Instance.SendGameRequest(new GameRequestParams(AppConfig.FacebookConfig.kGameInviteTitle, AppConfig.FacebookConfig.kGameInviteText, string.Empty, inviteAbleFriendIds))
                .AddResponder(new Responder<FacebookSendGameRequestCommand>(c => OnInviteFinished(c, invitedFriends), c => OnInviteFinished(c, invitedFriends)));

            // Analytics get the count of friends the request was sent to, recorded before its
            // result is known.
            MonoSingleton<AmazonAnalyticsController>.Instance.FacebookInviteSent(inviteAbleFriendIds.Length);
            MonoSingleton<FirebaseAnalyticsController>.Instance.FacebookInviteSent(inviteAbleFriendIds.Length);
        }


        /// <summary>
        /// Removes the invited friends from the non-app list only when the Facebook command reports
        /// success; on failure they stay listed.
        /// </summary>
        private void OnInviteFinished(FacebookSendGameRequestCommand command, List<NonAppFriendItemCellModel> invitedFriends)
        {
            UIManager.HideBlocker();
            if (command.CommandResult)
            {
                this.PopUpWindowModel.NonAppFriendItemsDataProvider.RemoveElements(invitedFriends.Cast<TableCellModel>());
            }
        }

        /// <summary>
        /// Flipping select-all clears the exceptions, so every row, visible or not, now follows the
        /// new flag.
        /// </summary>
        private void OnSelectAllButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            this.PopUpWindowModel.SelectAllButtonSelectionState = !this.PopUpWindowModel.SelectAllButtonSelectionState;
            this.PopUpWindowModel.ToggledIdsList.Clear();

            // Only visible rows are updated directly; others take the new state from
            // NonAppFriendsTableCellsBecameVisible when shown.
            foreach (var cell in this._nonAppFriendsTable.GetVisibleViewsList().Cast<NonAppFriendItemCell>())
            {
                cell.SetSelected(this.PopUpWindowModel.SelectAllButtonSelectionState);
            }

            var selectAllCheckImageAlphaVal = this.PopUpWindowModel.SelectAllButtonSelectionState
                ? 1
                : kSelectAllCheckDisabledAlpha;

            this._selectAllCheckImage.color = new Color(1f, 1f, 1f, selectAllCheckImageAlphaVal);

            this._selectAllButton.Text.text = this.PopUpWindowModel.SelectAllButtonSelectionState
                ? AppConfig.TextsConfig.Config.FriendsSubmenuStrings.UnSelectAll
                : AppConfig.TextsConfig.Config.FriendsSubmenuStrings.SelectAll;
        }

        /// <summary>
        /// When editing ends with an empty field, the placeholder text is written back.
        /// </summary>
        private void OnSearchInputEditEnded(string arg0)
        {
            // The listener is detached while the placeholder is written, so that text does not
            // become the filter; it is reattached right after.
            this._searchInputField.onValueChanged.RemoveListener(this.OnSearchInputValueChanged);

            if (string.IsNullOrEmpty(arg0))
            {
                this._searchInputField.text = AppConfig.TextsConfig.Config.FriendsSubmenuStrings.Search;
            }

            this._searchInputField.onValueChanged.AddListener(this.OnSearchInputValueChanged);
        }

        /// <summary>
        /// Each edit of the search text is passed to the non-app provider as its filter substring.
        /// </summary>
        private void OnSearchInputValueChanged(string value)
        {
            this.PopUpWindowModel.NonAppFriendItemsDataProvider.SetFilterSubString(value);
        }
    }
}
