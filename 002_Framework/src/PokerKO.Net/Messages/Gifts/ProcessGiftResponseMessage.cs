/*
 * Result of processing a gift: Chips and Balance, both set together by the constructor.
 */
namespace PokerKO.Net.Messages.Gifts
{
    public sealed class ProcessGiftResponseMessage : NetworkMessage
    {
        [Field(1)] public int Chips;
        [Field(2)] public int Balance;

        public ProcessGiftResponseMessage() {}

        public ProcessGiftResponseMessage(int chips, int balance)
        {
            Chips = chips;
            Balance = balance;
        }
    }
}
