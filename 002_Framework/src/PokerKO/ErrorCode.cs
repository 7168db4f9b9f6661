/*
 * Error codes with fixed values 0 to 6, so each keeps its number when members are added.
 */
namespace PokerKO
{
    public enum ErrorCode
    {
        JoinGameTimeOut = 0,
        JoinGameOpponentDisconnected = 1,
        InvalidRoom = 2,
        AccessDenied = 3,
        TournamentNotStarted = 4,
        NoResult = 5,
        PlayerNotFound = 6,
    }
}
