/*
 * Fixed bundle of one bracket match, its tournament and the game type, given to a match controller
 * as its model.
 */
using PokerKO.Domain;

namespace PokerKO.UI.Tournament.Components.TournamentTree
{
    public sealed class TournamentMatchModel : SyroLio.Core.Observable
    {
        public readonly Domain.Match Match;
        public readonly Domain.Tournament Tournament;
        public readonly GameType GameType;

        public TournamentMatchModel(GameType tournamentType, Domain.Match match, Domain.Tournament tournament)
        {
            GameType = tournamentType;
            Match = match;
            Tournament = tournament;
        }
    }
}
