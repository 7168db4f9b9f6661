/*
 * Kinds of turn, Normal = 0 through Forfeit = 4.
 */
namespace PokerKO.Net.Messages.Turn
{
    public enum TurnType
    {
        Normal,
        Bet,
        Elimination,
        Fold,
        Forfeit
    }
}
