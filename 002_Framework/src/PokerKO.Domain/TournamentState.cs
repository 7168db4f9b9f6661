/*
 * Tournament lifecycle states: waiting for players, running, finished.
 */
using PokerKO.Net.Messages.Turn;

namespace PokerKO.Domain
{
    public enum TournamentState
    {
        WaitingForPlayers,
        Running,
        Finished
    }
}
