/*
 * What comes next in a game: a normal, betting or elimination turn, or ShowDown.
 */
namespace PokerKO.Net.Messages.Turn
{
    public enum UpcomingStateType
    {
        NormalTurn,
        BettingTurn,
        EliminationTurn,
        ShowDown
    }
}
