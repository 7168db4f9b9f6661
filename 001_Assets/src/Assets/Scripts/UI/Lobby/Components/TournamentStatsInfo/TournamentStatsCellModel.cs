/*
 * Table cell model holding one tournament ring's stats; a ring at level 0 counts as locked.
 */
using PokerKO.Domain;
using PokerKO.UI.Components.Table;

namespace PokerKO.UI.Lobby.Components.TournamentStatsInfo
{
    public sealed class TournamentStatsCellModel : TableCellModel
    {
        public TournamentStatsCellModel() {}

        public TournamentStatsCellModel(TournamentRing stats)
        {
            Stats = stats;
        }

        public TournamentRing Stats { get; private set; }

        public bool IsLockedRing { get { return Stats.Level == 0; } }

        protected override void OnModelDataWasLoaded(params object[] data)
        {
            // Copies the stats from the first data item, which must be a TournamentStatsCellModel
            // or the cast throws.
            Stats = ((TournamentStatsCellModel) data[0]).Stats;
        }
    }
}
