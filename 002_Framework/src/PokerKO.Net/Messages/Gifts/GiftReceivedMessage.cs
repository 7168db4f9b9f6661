/*
 * Gift-received notice carrying the TotalGiftsCount given to the constructor.
 */
namespace PokerKO.Net.Messages.Gifts
{
    public sealed class GiftReceivedMessage : NetworkMessage
    {
        [Field(1)] public int TotalGiftsCount;

        public GiftReceivedMessage() {}

        public GiftReceivedMessage(int giftsCount) => TotalGiftsCount = giftsCount;
    }
}
