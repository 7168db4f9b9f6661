/*
 * One page of gifts, each paired with a Person. TotalCount is sent apart from Gifts, so it need
 * not equal Gifts.Length.
 */
namespace PokerKO.Net.Messages.Gifts
{
    public sealed class GetGiftsResponseMessage : ResponseMessage
    {
        [Field(0)] public int TotalCount;
        [Field(1)] public GiftVO[] Gifts;

        public GetGiftsResponseMessage() {}

        public GetGiftsResponseMessage(int totalCount, GiftVO[] gifts)
        {
            TotalCount = totalCount;
            Gifts = gifts;
        }
    }
}
