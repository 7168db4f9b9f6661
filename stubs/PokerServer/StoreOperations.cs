// Stand-in for the game's server: the chips store (the packages of the player's level) and the purchases the app
// store was paid for (its receipt checked with the store).
using System.Collections.Generic;
using System.Linq;
using AppStore;
using ExitGames.Client.Photon;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages;
using PokerKO.Net.Messages.GetStoreItems;
using PokerKO.Net.Messages.StorePurchase;

namespace PokerKO.Server
{
    public sealed partial class PokerServer
    {
        // a level's packages, one by price type (InAppProductType 0-5, $0.99 to $49.99; the client's store maps six):
        // the chips in multiples of the level's cheapest stake, and the jokers given with them
        private static readonly int[] kStoreChipsByStakes = { 10, 22, 60, 130, 280, 750 };
        private static readonly int[] kStoreJokers = { 0, 1, 3, 7, 15, 40 };

        private readonly HashSet<string> _storeTransactions = new HashSet<string>();
        private Dictionary<int, StoreConfigItem[]> _storeItemsByLevel;

        private void AddStoreOperations()
        {
            _storeItemsByLevel = _stakesConfig.StakesByLevel.ToDictionary(level => level.Key, level => kStoreChipsByStakes
                .Select((stakes, priceType) => new StoreConfigItem(stakes * level.Value.AvailableStakes[0], kStoreJokers[priceType], priceType))
                .ToArray());
            _handlers[OperationCode.GetStoreItems] = GetStoreItems;
            _handlers[OperationCode.StorePurchase] = StorePurchase;
        }

        private NetworkMessage GetStoreItems(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            return new GetStoreItemsResponseMessage(FindStore(player, Expect<GetStoreItemsMessage>(request).StoreType));
        }

        // adds the package's chips and jokers once per app store transaction; a purchase sent again is answered alike
        private NetworkMessage StorePurchase(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var purchase = Expect<StorePurchaseMessage>(request);
            var item = FindStore(player, purchase.StoreType).FirstOrDefault(i => i.StorePriceType == purchase.PriceType);
            if (item == null || !Billing.WasPaid(purchase.TransactionId))
            {
                throw new OperationException((short)ErrorCode.AccessDenied, "no package of price type " + purchase.PriceType + " or no paid transaction");
            }
            if (!_storeTransactions.Add(purchase.TransactionId))
            {
                return new ResponseMessage("transaction " + purchase.TransactionId + " confirmed before");
            }

            player.Person.Chips += item.ChipsAmount;
            player.Person.Jokers += item.JokersAmount;
            SendEvent(player, EventCode.InAppPurchaseConfirmed, new StorePurchaseApprovedMessage(player.Person, purchase.PriceType,
                purchase.StoreType, item.ChipsAmount, purchase.TransactionId));
            return new ResponseMessage("transaction " + purchase.TransactionId + " confirmed");
        }

        private StoreConfigItem[] FindStore(ServerPlayer player, StoreType storeType)
        {
            if (storeType != StoreType.Chips)
            {
                throw new OperationException((short)ErrorCode.AccessDenied, "no " + storeType + " store");
            }
            return _storeItemsByLevel[player.Person.Level];
        }
    }
}
