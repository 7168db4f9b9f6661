/*
 * A CompositeCell subclass for top-player rows that adds no members.
 */
using PokerKO.UI.Components.Table;

namespace PokerKO.UI.Lobby.Components.TournamentTopPlayerItem
{
    public sealed class TournamentTopPlayerItemCompositeCell : CompositeCell
    {
    }
}
