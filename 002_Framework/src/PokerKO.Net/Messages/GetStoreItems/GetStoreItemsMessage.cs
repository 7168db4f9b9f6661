/*
 * Asks for the item list of one StoreType. The parameterless form leaves it at Unity, the enum's
 * zero value.
 */
using PokerKO.Domain;

namespace PokerKO.Net.Messages.GetStoreItems
{
    public class GetStoreItemsMessage : NetworkMessage
    {
        [Field(0)] public StoreType StoreType;

        public GetStoreItemsMessage()
        {
        }

        public GetStoreItemsMessage(StoreType storeType)
        {
            StoreType = storeType;
        }

    }
}
