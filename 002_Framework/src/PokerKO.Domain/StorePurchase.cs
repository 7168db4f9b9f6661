/*
 * Record of one store purchase: store, currency and amount, chips, product, transaction and
 * person.
 */
using PokerKO;
using PokerKO.Domain;
using System;

namespace Domain
{
    public class StorePurchase : DomainObject 
    {
        [Field(1)] 
        public string StoreName;

        [Field(2)] 
        public string Currency;

        [Field(2)] 
        public double Amount;

        [Field(3)] 
        public int ChipsAmount;

        [Field(4)] 
        public int ProductId;

        [Field(5)] 
        public string TransactionId;

        [Field(6)]
        public string PersonId;

        /// <summary>
        /// Each new instance gets a fresh GUID string as Id, so separately created purchases get
        /// distinct ids unless Id is overwritten.
        /// </summary>
        public StorePurchase()
        {
            Id = Guid.NewGuid().ToString();
        }
    }
    
    
}
