/*
 * Holds the game type set at construction and the latest tournament. UpdateTournament only stores
 * it, so callers raise SetChanged themselves.
 */
using PokerKO.Domain;

namespace PokerKO.UI.Tournament.Components.TournamentTree
{
    public sealed class TournamentTreeModel : SyroLio.Core.Observable
    {
        public readonly GameType GameType;

        public TournamentTreeModel(GameType tournamentType)
        {
            GameType = tournamentType;
        }

        public Domain.Tournament Tournament { get; private set; }

        public void UpdateTournament(Domain.Tournament tournament)
        {
            Tournament = tournament;
        }
    }
}
