/*
 * The four card suits as byte values, Spades = 0 through Clubs = 3.
 */
namespace PokerKO.Domain
{
    public enum CardSuit : byte
    {
        Spades,
        Hearts,
        Diamonds,
        Clubs
    }
}
