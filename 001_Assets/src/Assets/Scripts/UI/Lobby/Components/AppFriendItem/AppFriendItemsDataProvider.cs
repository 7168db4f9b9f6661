/*
 * Supplies AppFriendItemCellModel data to a virtualized table by loading pages of app friends
 * through LoadAppFriendsCommand. LoadElements starts the command for a start index and PageSize.
 * When the command finishes, each returned item is wrapped in a one-element array keyed by its
 * index and handed to OnLoadCompleted, after which AppFriendListLoaded fires. SendGiftAll clears
 * one gift flag on every cached model after a bulk ask or send.
 */
using System;
using System.Collections.Generic;
using SyroLio.Core;
using PokerKO.Domain;
using PokerKO.Net.Commands;
using PokerKO.UI.Components.Table;

namespace PokerKO.UI.Lobby.Components.AppFriendItem
{
    public sealed class AppFriendItemsDataProvider : VirtualDataProvider
    {
        #region Events

        public event Action<AppFriendItemsDataProvider> AppFriendListLoaded;

        #endregion

        #region Public Fields

        public readonly FacebookFriendList FacebookFriendList;

        #endregion

        #region Constructors

        public AppFriendItemsDataProvider(int totalItemQuantity, int loadableCompositeCellQuantity, int compositeCellCacheSize,
            int itemsPerCompositeCell, FacebookFriendList facebookFriendList) : base(totalItemQuantity, loadableCompositeCellQuantity, compositeCellCacheSize,
            itemsPerCompositeCell, typeof (AppFriendItemCellModel))
        {
            // Set after the base constructor, which also received totalItemQuantity.
            TotalProvidableItemsQuantity = totalItemQuantity;
            FacebookFriendList = facebookFriendList;
        }

        #endregion

        #region Public Methods
        public void UpdateTotamItemQuantity(FacebookFriendList facebookFriendList)
        {
            // The new total comes from the AppFriendList count, and clearing the cache makes rows
            // load again against that total.
            TotalProvidableItemsQuantity = facebookFriendList.AppFriendList.Count;
            ClearCache();
        }
        #endregion

        public void SendGiftAll(bool isRequest)
        {
            // true clears CanSendGift, the flag behind each cell's ask button; false clears
            // CanReceiveGift, behind the send button. Only models in _cellModelContainers change.
            if (isRequest)
            {
                _cellModelContainers.ForEach(cm =>
                {
                    var model = (AppFriendItemCellModel)cm.Model;
                    model.FacebookFriendProfile.CanSendGift = false;
                });
            }
            else
            {
                _cellModelContainers.ForEach(cm =>
                {
                    var model = (AppFriendItemCellModel)cm.Model;
                    model.FacebookFriendProfile.CanReceiveGift = false;
                });
            }
        }
        #region IDataProvider Implementation

        protected override void LoadElements(int startIndex)
        {
            MonoCommand.Execute<LoadAppFriendsCommand>(startIndex, PageSize).AsyncToken.AddResponder(
            new Responder<StateCommand>(OnLoadCommanFinished));
        }

        protected override void RemoveElements(int[] removalIndexArray)
        {
        }

        #endregion

        #region Private Methods

        private void OnLoadCommanFinished(StateCommand command)
        {
            var loadCommand = command as LoadAppFriendsCommand;
            var cache = new Dictionary<int, object[]>();
            foreach (var item in loadCommand.Result.ItemDictionary)
            {
                // Each item goes into a one-element array because AppFriendItemCellModel reads the
                // profile from data[0].
                cache.Add(item.Key, new object[] { item.Value });
            }

            OnLoadCompleted(loadCommand.Result.TotalItemsQuantity, cache);
            // Raised after OnLoadCompleted, so listeners see the newly loaded page already in the
            // provider.
            AppFriendListLoaded.SafeInvoke(this);
        }

        #endregion
    }
}
