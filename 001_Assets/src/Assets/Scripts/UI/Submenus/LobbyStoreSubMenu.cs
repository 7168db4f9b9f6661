/*
 * Shows the chip store: each open requests the store items, turns the response into table cells in
 * reverse order and closes by emptying the table. A tap on a cell starts an in-app purchase and
 * unbinds the cell handlers until the purchase succeeds or fails. A successful purchase is saved
 * in AppModel.StorePurchases, sent to the server, and the window then waits for
 * StorePurchaseApproved before it credits chips, removes the saved record and closes.
 */
using System;
using System.Collections.Generic;
using SyroLio.Core;
using SyroLio.InApp;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages;
using PokerKO.Net.Messages.GetStoreItems;
using PokerKO.Net.Messages.StorePurchase;
using PokerKO.UI.Components;
using PokerKO.UI.Components.Table;
using PokerKO.UI.Lobby.Components.ShopItem;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Submenus
{
    public sealed class LobbyStoreSubMenu : PopUpWindowController
    {
        [SerializeField] private Text _caption;
        [SerializeField] private InputField _codeInputField;
        [SerializeField] private TextedButton _redeemButton;
        [SerializeField] private TextedButton _getFreeButton;
        [SerializeField] private ExtendedButton _closeButton;
        [SerializeField] private PokerKO.UI.Components.Table.Table _table;
        [SerializeField] private ScrollRect _scroll;

        #region Virtual methods

        /// <summary>
        /// Scrolling of the table itself is disabled and the outer ScrollRect starts at its
        /// vertical middle (0.5).
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            _table.View.ScrollRect.Interactable = false;
            _scroll.verticalNormalizedPosition = 0.5f;

            // Click handlers are attached per cell as cells become visible rather than once here.
            _table.CellsBecameVisible += OnCellsBecameVisible;
            _closeButton.PointerClick.AddListener(Close);

            _redeemButton.Text.text = AppConfig.TextsConfig.Config.StoreStrings.RedeemButton;
            _getFreeButton.Text.text = AppConfig.TextsConfig.Config.StoreStrings.GetFreeButton;
            _codeInputField.textComponent.text = AppConfig.TextsConfig.Config.StoreStrings.EnterCode;
        }

        /// <summary>
        /// Also drops the approval handler, in case the window is released while a server
        /// confirmation is still pending.
        /// </summary>
        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            PokerApp.Instance.StorePurchaseApproved -= OnServerStorePurchaseConfirmed;
            _table.CellsBecameVisible -= OnCellsBecameVisible;
            _closeButton.PointerClick.RemoveAllListeners();
        }

        /// <summary>
        /// Each open requests chip items again, so the cells are rebuilt from the current server
        /// list.
        /// </summary>
        protected override void OnPopUpStart(object[] args)
        {
            base.OnPopUpStart(args);

            _caption.text =
                string.Format(AppConfig.TextsConfig.Config.StoreStrings.Caption, AppModel.Instance.PlayerProfile.Stats.Level);
            PokerApp.Instance.Execute(OperationCode.GetStoreItems, new GetStoreItemsMessage(StoreType.Chips))
                .AddResponder(new Responder<PokerRemoteCommand>(OnStoreItemsLoaded));
            SoundManager.Instance.PlayEffect(SoundEffect.WindowOpenClosed);
        }

        /// <summary>
        /// Detaches the handlers of visible cells, then clears the model and reloads with null so
        /// the table is empty for the next open.
        /// </summary>
        protected override void OnClosed()
        {
            base.OnClosed();
            SoundManager.Instance.PlayEffect(SoundEffect.WindowOpenClosed);
            foreach (TableCell cell in _table.GetVisibleViewsList())
            {
                cell.Clicked -= OnStoreItemClicked;
            }
            _table.Model = null;
            _table.ReloadTable(null);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Throws NullReferenceException if the response is not a GetStoreItemsResponseMessage.
        /// Each model keeps its server index before the list is reversed; for items A, B, C the
        /// table shows C(2), B(1), A(0).
        /// </summary>
        private void OnStoreItemsLoaded(PokerRemoteCommand command)
        {
            StoreItem[] storeItems = (command.ResponseMessage as GetStoreItemsResponseMessage).StoreItems;
            var cellsModels = new List<TableCellModel>();

            for (int i = 0; i < storeItems.Length; i++)
            {
                cellsModels.Add(new StoreItemCellModel(i, storeItems[i]));
            }

            cellsModels.Reverse();

            var dataSource = new VirtualLocalDataProvider(cellsModels.Count, cellsModels.Count, cellsModels.Count, 1,
                typeof(StoreItemCellModel), cellsModels);

            _table.Model = new TableModel(dataSource, 1, typeof(StoreItemCompositeCell));
        }

        /// <summary>
        /// Removing before adding keeps each cell to one subscription even when it becomes visible
        /// many times; removing an absent handler does nothing.
        /// </summary>
        private void OnCellsBecameVisible(IEnumerable<TableCell> obj)
        {
            foreach (TableCell cell in obj)
            {
                cell.Clicked -= OnStoreItemClicked;
                cell.Clicked += OnStoreItemClicked;
            }
        }

        /// <summary>
        /// Throws InvalidCastException if the clicked cell is not a StoreItemCell.
        /// </summary>
        private void OnStoreItemClicked(TableCell obj)
        {
            SoundManager.Instance.PlayEffect(SoundEffect.StoreItemClick, true);

            var storeItemCell = (StoreItemCell) obj;

            MonoLog.LogWarning(MonoLogChannel.Game,
                string.Format("trying to buy id = {0}", storeItemCell.CellModel.ProductType));

            InAppController.Instance.MakePurchase(storeItemCell.CellModel.ProductType).AsyncToken.AddResponder(
                new Responder<StateCommand>(OnPurchaseSuccess, OnPurchaseFault));

            // Unbinding the visible cells after the purchase starts makes further taps do nothing
            // until OnPurchaseSuccess or OnPurchaseFault binds them again.
            foreach (TableCell cell in _table.GetVisibleViewsList())
            {
                cell.Clicked -= OnStoreItemClicked;
            }
        }

        /// <summary>
        /// The approval handler is removed and re-added so it is subscribed only once.
        /// </summary>
        private void OnPurchaseSuccess(StateCommand obj)
        {
            InAppPurchaseCommandResult result = (obj as InAppPurchaseCommand).Result;

            var productType = (int)result.ProductType;

            PokerApp.Instance.StorePurchaseApproved -= OnServerStorePurchaseConfirmed;
            PokerApp.Instance.StorePurchaseApproved += OnServerStorePurchaseConfirmed;

            // The record carries the transaction ID, currency string and price converted to
            // double, and it is stored in AppModel before it is sent to the server.
            var purchase = new StorePurchaseMessage(productType, StoreType.Chips, result.TransactionId,
                InAppController.Instance.GetCurrencyString(result.ProductType),
                (double)InAppController.Instance.GetPrice(result.ProductType));

            AppModel.Instance.StorePurchases.Add(purchase);
            AppModel.Instance.SetChanged();

            PokerApp.Instance.StorePurchase(purchase);

            // finished purchase. So add the table cell callbacks back
            foreach (TableCell cell in _table.GetVisibleViewsList())
            {
                cell.Clicked -= OnStoreItemClicked;
                cell.Clicked += OnStoreItemClicked;
            }
        }

        private void OnPurchaseFault(StateCommand obj)
        {
            // in the event of a purchase fault, we just need to add this back to the callbacks
            foreach (TableCell cell in _table.GetVisibleViewsList())
            {
                cell.Clicked -= OnStoreItemClicked;
                cell.Clicked += OnStoreItemClicked;
            }
        }

        // only add chips when we've been confirmed by the server
        private void OnServerStorePurchaseConfirmed(StorePurchaseApprovedMessage purchaseMessage)
        {
            PokerApp.Instance.StorePurchaseApproved -= OnServerStorePurchaseConfirmed;

            AppModel.Instance.PlayerProfile.UpdateProfile(purchaseMessage.Person);
            AppModel.Instance.PendingChips += purchaseMessage.ChipsAmount;
            AppModel.Instance.StorePurchases.RemoveAll(purchase => purchase.TransactionId == purchaseMessage.TransactionId);
            AppModel.Instance.SetChanged();

            Close();
        }

        #endregion
    }
}
