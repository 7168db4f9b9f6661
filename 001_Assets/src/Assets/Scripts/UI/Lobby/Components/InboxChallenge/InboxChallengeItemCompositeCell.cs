/*
 * Composite cell for inbox challenge rows, adding nothing to CompositeCell.
 */
using PokerKO.UI.Components.Table;

namespace PokerKO.UI.Lobby.Components.InboxChallenge
{
    public sealed class InboxChallengeItemCompositeCell : CompositeCell
    {
    }
}
