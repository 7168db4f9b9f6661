/*
 * LoadElements runs TCommand with a start index and PageSize. When the command finishes, its item
 * dictionary becomes index-to-data entries that are handed to OnLoadCompleted with the server's
 * total. As an observer of InboxCounter, it clears the cache whenever the subclass's count differs
 * from TotalProvidableItemsQuantity. Subclasses only choose which counter field is that count.
 */
using System;
using System.Collections.Generic;
using SyroLio.Core;
using PokerKO.Domain;
using PokerKO.Net.Commands;
using PokerKO.UI.Components.Table;

namespace PokerKO.UI.Lobby.Components
{
    /// <summary>
    ///     Items of the inbox, loaded from the server page by page with TCommand; reloads when the inbox counter says
    ///     their number changed.
    /// </summary>
    public abstract class InboxPagedDataProvider<TCommand, TItem> : VirtualDataProvider, IObserver
        where TCommand : LoadItemsCommand<TItem>
    {
        #region Constructors

        protected InboxPagedDataProvider(int totalItemQuantity, int loadableCompositeCellQuantity, int compositeCellCacheSize,
            int itemsPerCompositeCell, Type cellModelType) : base(totalItemQuantity, loadableCompositeCellQuantity,
            compositeCellCacheSize, itemsPerCompositeCell, cellModelType)
        {
        }

        #endregion

        // the number of these items the counter holds
        protected abstract int GetItemCount(InboxCounter inboxCounter);

        #region IDataProvider Implementation

        protected override void LoadElements(int startIndex)
        {
            MonoCommand.Execute<TCommand>(startIndex, PageSize).AsyncToken.AddResponder(
                new Responder<StateCommand>(OnLoadCommandFinished));
        }

        protected override void RemoveElements(int[] removalIndexArray)
        {
            // Removal sends nothing to the server; it only reports the removed indexes to the
            // base.
            OnElementsRemoved(removalIndexArray);
        }

        #endregion

        #region IObserver Implementation

        void IObserver.OnObservableChanged(Observable observable)
        {
            var inboxCounter = observable as InboxCounter;
            // A non-counter observable or an unchanged count returns early, so repeated
            // notifications keep the cache.
            if (null == inboxCounter || GetItemCount(inboxCounter) == TotalProvidableItemsQuantity)
            {
                return;
            }

            TotalProvidableItemsQuantity = GetItemCount(inboxCounter);
            ClearCache();
        }

        #endregion

        #region Private Methods

        private void OnLoadCommandFinished(StateCommand command)
        {
            // The cast holds because this responder is only registered in LoadElements for a
            // TCommand.
            var loadCommand = (TCommand)command;
            var cache = new Dictionary<int, object[]>();
            foreach (var item in loadCommand.Result.ItemDictionary)
            {
                // Each item is wrapped in a one-element array, which the cell models read as
                // data[0].
                cache.Add(item.Key, new object[] { item.Value });
            }

            OnLoadCompleted(loadCommand.Result.TotalItemsQuantity, cache);
        }

        #endregion
    }
}
