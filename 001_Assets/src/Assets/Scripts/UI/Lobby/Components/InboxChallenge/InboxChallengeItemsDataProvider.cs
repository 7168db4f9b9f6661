/*
 * Pages inbox challenges with LoadChallengeInboxItemsCommand into InboxChallengeItemCellModel
 * cells.
 */
using PokerKO.Domain;
using PokerKO.Net.Commands;

namespace PokerKO.UI.Lobby.Components.InboxChallenge
{
    // The challenges of the inbox.
    public sealed class InboxChallengeItemsDataProvider : InboxPagedDataProvider<LoadChallengeInboxItemsCommand, InboxChallengeItem>
    {
        public InboxChallengeItemsDataProvider(int totalItemQuantity, int loadableCompositeCellQuantity, int compositeCellCacheSize,
            int itemsPerCompositeCell) : base(totalItemQuantity, loadableCompositeCellQuantity, compositeCellCacheSize,
            itemsPerCompositeCell, typeof(InboxChallengeItemCellModel))
        {
        }

        protected override int GetItemCount(InboxCounter inboxCounter)
        {
            // The counter's challenge count is compared with the current total to decide whether
            // the cache is cleared and reloaded.
            return inboxCounter.InboxChallengeItemsCount;
        }
    }
}
