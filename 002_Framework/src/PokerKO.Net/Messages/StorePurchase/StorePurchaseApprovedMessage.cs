/*
 * Confirms an approved purchase with the person, price type, store, chips amount and transaction
 * id.
 */
using PokerKO.Domain;

namespace PokerKO.Net.Messages.StorePurchase
{
    public class StorePurchaseApprovedMessage : NetworkMessage
    {
        [Field(0)] public Person Person;

        [Field(1)] public int StorePriceType;

        [Field(2)] public StoreType StoreType;

        [Field(3)] public int ChipsAmount;

        [Field(4)] public string TransactionId;

        public StorePurchaseApprovedMessage(Person person, int storePriceType, StoreType storeType, int chipsAmount, string transactionId)
        {
            Person = person;
            StorePriceType = storePriceType;
            StoreType = storeType;
            ChipsAmount = chipsAmount;
            TransactionId = transactionId;
        }

        /// <summary>
        /// The parameterless form leaves Person and TransactionId null, and the numbers and
        /// StoreType at zero, which is Unity.
        /// </summary>
        public StorePurchaseApprovedMessage() { }
    }
}
