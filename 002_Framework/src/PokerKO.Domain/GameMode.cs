/*
 * Six game modes, numbered 0 to 5, varying by closed rows, betting and elimination.
 */
namespace PokerKO.Domain
{
    public enum GameMode
    {
        LastRowClosed,
        LastRowClosedBetting,
        LastTwoRowsClosed,
        LastTwoRowsClosedBetting,
        LastTwoRowsClosedElimination,
        SecondToLastRowClosed,
    }
}
