/*
 * Purchase request carrying price type, store, transaction id, and the currency and amount paid.
 */
using PokerKO.Domain;

namespace PokerKO.Net.Messages.StorePurchase
{
    public class StorePurchaseMessage : NetworkMessage
    {
        [Field(0)] public int PriceType;

        [Field(1)] public StoreType StoreType;

        [Field(2)] public string TransactionId;

        [Field(3)] public string Currency;
        /// <summary>
        /// Amount is a double, so a value such as 0.99 is held only as a binary approximation.
        /// </summary>
        [Field(4)] public double Amount;

        public StorePurchaseMessage()
        {
        }

        public StorePurchaseMessage(int priceType, StoreType storeType, string transactionId, string currency, double amount)
        {
            PriceType = priceType;
            StoreType = storeType;
            TransactionId = transactionId;
            Currency = currency;
            Amount = amount;
        }
    }
}
