/*
 * Requests a page of gifts by Skip and Limit. The parameterless form leaves both at 0.
 */
namespace PokerKO.Net.Messages.Gifts
{
    public sealed class GetGiftsMessage : NetworkMessage
    {
        [Field(0)] public int Skip;
        [Field(1)] public int Limit;

        public GetGiftsMessage() {}

        public GetGiftsMessage(int skip, int limit)
        {
            Skip = skip;
            Limit = limit;
        }
    }
}
