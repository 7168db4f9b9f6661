/*
 * Targets one PersonId with an IsRequest flag, both set together by the constructor.
 */
namespace PokerKO.Net.Messages.Gifts
{
    public sealed class SendGiftMessage : NetworkMessage
    {
        [Field(1)] public string PersonId;
        [Field(2)] public bool IsRequest;

        public SendGiftMessage() {}

        public SendGiftMessage(string personId, bool request)
        {
            PersonId = personId;
            IsRequest = request;
        }
    }
}
