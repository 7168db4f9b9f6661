/*
 * Composite cell for inbox gift rows, adding nothing to CompositeCell.
 */
using PokerKO.UI.Components.Table;

namespace PokerKO.UI.Lobby.Components.InboxGiftItem
{
    public sealed class InboxItemCompositeCell : CompositeCell
    {
    }
}
