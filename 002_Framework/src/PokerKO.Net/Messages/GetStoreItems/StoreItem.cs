/*
 * One store offer with chip and joker amounts and both a normal and a sale price type.
 */
using PokerKO.Domain;

namespace PokerKO.Net.Messages.GetStoreItems
{
    public class StoreItem : TransferObject
    {
        [Field(0)] public int ChipsAmount;
        [Field(1)] public int JokersAmount;
        [Field(2)] public int NormalPriceType;
        [Field(3)] public int SalePriceType;

        public StoreItem()
        {
        }

        public StoreItem(StoreConfigItem storeConfigItem)
        {
            ChipsAmount = storeConfigItem.ChipsAmount;
            JokersAmount = storeConfigItem.JokersAmount;
            NormalPriceType = storeConfigItem.StorePriceType;
            // Sale equals normal here, so items built from configuration start with IsSale false.
            SalePriceType = NormalPriceType;
        }

        public bool IsSale
        {
            // For example, normal 3 and sale 3 give false; setting the sale type to 2 afterwards
            // gives true.
            get { return NormalPriceType != SalePriceType; }
        }
    }
}
