using System.Collections.Generic;
using SyroLio.Core;
using PokerKO.Domain;
using PokerKO.Net.Commands;
using PokerKO.UI.Components.Table;

namespace PokerKO.UI.Lobby.Components.InboxGiftItem
{
    /// <summary>
    ///     The gifts of the inbox, loaded from the server page by page; reloads when the inbox counter says the
    ///     number of gifts changed.
    /// </summary>
    public sealed class InboxItemsDataProvider : VirtualDataProvider, IObserver
    {
        #region Constructors

        public InboxItemsDataProvider(int totalItemQuantity, int loadableCompositeCellQuantity, int compositeCellCacheSize,
            int itemsPerCompositeCell) : base(totalItemQuantity, loadableCompositeCellQuantity, compositeCellCacheSize,
            itemsPerCompositeCell, typeof(InboxItemCellModel))
        {
        }

        #endregion

        #region IDataProvider Implementation

        protected override void LoadElements(int startIndex)
        {
            MonoCommand.Execute<LoadGiftInboxItemsCommand>(startIndex, PageSize).AsyncToken.AddResponder(
                new Responder<StateCommand>(OnLoadCommandFinished));
        }

        protected override void RemoveElements(int[] removalIndexArray)
        {
            OnElementsRemoved(removalIndexArray);
        }

        #endregion

        #region IObserver Implementation

        void IObserver.OnObservableChanged(Observable observable)
        {
            var inboxCounter = observable as InboxCounter;
            if (null == inboxCounter || inboxCounter.InboxGiftItemsCount == TotalProvidableItemsQuantity)
            {
                return;
            }

            TotalProvidableItemsQuantity = inboxCounter.InboxGiftItemsCount;
            ClearCache();
        }

        #endregion

        #region Private Methods

        private void OnLoadCommandFinished(StateCommand command)
        {
            var loadCommand = command as LoadGiftInboxItemsCommand;
            var cache = new Dictionary<int, object[]>();
            foreach (var item in loadCommand.Result.ItemDictionary)
            {
                cache.Add(item.Key, new object[] { item.Value });
            }

            OnLoadCompleted(loadCommand.Result.TotalItemsQuantity, cache);
        }

        #endregion
    }
}
