/*
 * One hand's cards plus whether it is eliminated, tagged as Field 1 and 2.
 */
namespace PokerKO.Domain
{
    public sealed class Hand : TransferObject
    {
        [Field(1)]
        public Card[] Cards;
        [Field(2)]
        public bool IsEliminated;
    }
}
