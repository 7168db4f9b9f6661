/*
 * Pages inbox gifts with LoadGiftInboxItemsCommand into InboxItemCellModel cells.
 */
using PokerKO.Domain;
using PokerKO.Net.Commands;

namespace PokerKO.UI.Lobby.Components.InboxGiftItem
{
    // The gifts of the inbox.
    public sealed class InboxItemsDataProvider : InboxPagedDataProvider<LoadGiftInboxItemsCommand, InboxItem>
    {
        public InboxItemsDataProvider(int totalItemQuantity, int loadableCompositeCellQuantity, int compositeCellCacheSize,
            int itemsPerCompositeCell) : base(totalItemQuantity, loadableCompositeCellQuantity, compositeCellCacheSize,
            itemsPerCompositeCell, typeof(InboxItemCellModel))
        {
        }

        protected override int GetItemCount(InboxCounter inboxCounter)
        {
            // The counter's gift count is compared with the current total to decide whether the
            // cache is cleared and reloaded.
            return inboxCounter.InboxGiftItemsCount;
        }
    }
}
