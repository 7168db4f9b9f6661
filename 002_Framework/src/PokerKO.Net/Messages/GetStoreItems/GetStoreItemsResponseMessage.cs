/*
 * Store item list built from configuration entries.
 */
using System.Linq;
using PokerKO.Domain;

namespace PokerKO.Net.Messages.GetStoreItems
{
    public class GetStoreItemsResponseMessage : NetworkMessage
    {
        [Field(0)] public StoreItem[] StoreItems;

        public GetStoreItemsResponseMessage()
        {
        }

        public GetStoreItemsResponseMessage(StoreConfigItem[] storeItems)
        {
            // Converts each entry in order through StoreItem(StoreConfigItem). An empty array
            // gives an empty result, and a null one makes Select throw.
            StoreItems = storeItems.Select(s => new StoreItem(s)).ToArray();
        }
    }
}
