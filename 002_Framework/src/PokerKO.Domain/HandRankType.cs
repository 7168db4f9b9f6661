/*
 * Hand ranks as bytes numbered 1 to 14 in ascending order. No member is 0, so
 * default(HandRankType) matches no name.
 */
namespace PokerKO.Domain
{
    public enum HandRankType : byte
    {
        HighCard = 1,
        OnePair = 2,
        TwoPairs = 3,
        ThreeOfKind = 4,
        Straight = 5,
        Flush = 6,
        FullHouse = 7,
        FourOfKind = 8,
        StraightFlush = 9,
        RoyalFlush = 10,
        FiveOfAKind = 11,
        PokerKO = 12,
        FiveOfAKindKO = 13,
        RoyalPokerKO = 14
    }
}
