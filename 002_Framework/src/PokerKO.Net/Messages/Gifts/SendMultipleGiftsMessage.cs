/*
 * Like SendGiftMessage but for an array of PersonIds. The array is stored by reference, so later
 * changes to it show in the message.
 */
namespace PokerKO.Net.Messages.Gifts
{
    public sealed class SendMultipleGiftsMessage : NetworkMessage
    {
        [Field(1)] public string[] PersonIds;
        [Field(2)] public bool IsRequest;

        public SendMultipleGiftsMessage() {}

        public SendMultipleGiftsMessage(string[] personIds, bool request)
        {
            PersonIds = personIds;
            IsRequest = request;
        }
    }
}
