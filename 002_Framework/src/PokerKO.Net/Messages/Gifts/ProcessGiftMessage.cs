/*
 * Asks to process one gift, identified by GiftId.
 */
namespace PokerKO.Net.Messages.Gifts
{
    public sealed class ProcessGiftMessage : NetworkMessage
    {
        [Field(1)] public string GiftId;

        public ProcessGiftMessage() {}

        public ProcessGiftMessage(string giftId) => GiftId = giftId;
    }
}
