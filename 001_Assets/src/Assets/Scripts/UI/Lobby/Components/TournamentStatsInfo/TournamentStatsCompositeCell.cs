/*
 * A CompositeCell subclass for tournament stats rows that adds no members.
 */
using SyroLio.UI;
using PokerKO.UI.Components;
using PokerKO.UI.Components.Table;

namespace PokerKO.UI.Lobby.Components.TournamentStatsInfo
{
    public sealed class TournamentStatsCompositeCell : CompositeCell
    {
    }
}
