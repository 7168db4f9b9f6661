/*
 * One configured store offer: chip and joker amounts plus an integer price type, copied field by
 * field into StoreItem.
 */
namespace PokerKO.Domain
{
    public sealed class StoreConfigItem
    {
        public int ChipsAmount;
        public int JokersAmount;
        public int StorePriceType;

        public StoreConfigItem(int chipsAmount, int jokersAmount, int storePriceType)
        {
            ChipsAmount = chipsAmount;
            JokersAmount = jokersAmount;
            StorePriceType = storePriceType;
        }
    }
}
