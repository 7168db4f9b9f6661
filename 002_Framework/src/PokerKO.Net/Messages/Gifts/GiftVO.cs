/*
 * Pairs a Gift with a Person. Both references are stored as given, without copying.
 */
using PokerKO.Domain;

namespace PokerKO.Net.Messages.Gifts
{
    public sealed class GiftVO : TransferObject
    {
        [Field(1)] public Gift Gift;
        [Field(2)] public Person Person;

        public GiftVO() {}

        public GiftVO(Gift gift, Person person)
        {
            Gift = gift;
            Person = person;
        }
    }
}
