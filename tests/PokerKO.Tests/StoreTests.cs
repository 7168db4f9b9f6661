/*
 * Drives the lobby store through GameRun with the Billing app store, where a purchase succeeds
 * only after Billing.ApprovePurchases approves it. Purchases the server has not yet confirmed are
 * kept in the saved model's StorePurchases; SavePlayer saves such lists, and each start sends
 * them, with the server crediting a paid one at most once and the client dropping what the server
 * accepted.
 */
using System;
using System.Linq;
using AppStore;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages.StorePurchase;
using PokerKO.Server;
using SyroLio.InApp;
using UnityEngine;
using Xunit;

namespace PokerKO.Tests
{
    // The store: the packages of the player's level, a purchase the app store refuses, one it was paid for, and a
    // purchase the server had not confirmed.
    public class StoreTests : IDisposable
    {
        private const string kPlayerId = "buyer";
        // the rows come in reverse: the second from the end is the $1.99 package
        private const string kPrice199Row = "StoreItemCompositeCell#5/CellArr0/Button";

        private readonly GameRun _game = new GameRun();

        public void Dispose()
        {
            _game.Dispose();
        }

        [Fact]
        public void RefusedPurchaseLeavesTheWalletAndTheStoreUsable()
        {
            OpenStore();
            var screen = _game.Screen;
            // The level 0 store is expected to offer 11,000 chips and one joker for $1.99.
            Assert.Contains("Caption \"LEVEL 0 STORE\"", screen);
            Assert.Contains("ChipsAmount \"11,000\"", screen);
            Assert.Contains("JokersAmount \"+ 1 JOKER\"", screen);
            Assert.Contains("ButtonText \"$1.99\"", screen);
            Assert.Contains("SpecialSaleBestValue", screen);

            // Both clicks reach the app store; as none is approved, neither sends a request, the
            // wallet stays at 10,000 and nothing is saved for resending.
            Assert.Contains("trying to buy id = Price199", _game.Do("click " + kPrice199Row));
            Assert.Contains("trying to buy id = Price199", _game.Do("click " + kPrice199Row));

            Assert.Contains("LobbyStoreSubMenu", _game.Screen);
            Assert.Contains("Wallet \"<color=#00E6FFFF>$</color> 10,000\"", _game.Screen);
            Assert.DoesNotContain(_game.Server.Received, r => r.Code == OperationCode.StorePurchase);
            Assert.Empty(_game.SavedModel.StorePurchases);
        }

        [Fact]
        public void ApprovedPurchaseRaisesTheWalletOnceAlsoAcrossARestart()
        {
            OpenStore();

            // One approval: the wallet goes from 10,000 to 21,000, the 11,000 chips shown, and the
            // server's jokers reach 4.
            Billing.ApprovePurchases(1);
            _game.Do("click " + kPrice199Row);
            _game.Do("wait 2");

            Assert.DoesNotContain("LobbyStoreSubMenu", _game.Screen);
            Assert.Contains("Wallet \"<color=#00E6FFFF>$</color> 21,000\"", _game.Screen);
            var purchase = (StorePurchaseMessage)_game.Server.Received.Single(r => r.Code == OperationCode.StorePurchase).Message;
            Assert.Equal((int)InAppProductType.Price199, purchase.PriceType);
            Assert.Equal(4, _game.Server.FindPlayer(kPlayerId).Person.Jokers);
            // The confirmed purchase is not kept for resending, so the restart below must not send
            // it again.
            Assert.Empty(_game.SavedModel.StorePurchases);

            _game.Start();

            Assert.Contains("Wallet \"<color=#00E6FFFF>$</color> 21,000\"", _game.Screen);
            Assert.Single(_game.Server.Received, r => r.Code == OperationCode.StorePurchase);
        }

        [Fact]
        public void UnconfirmedPurchaseIsSentAtTheNextLobbyEntryAndCountedOnceAndAnUnpaidOneNever()
        {
            Billing.ApprovePurchases(1);
            string transactionId = null;
            // A direct purchase yields a real transaction id; Player.Frame lets its callback run.
            Billing.Purchase("Price099", paid => transactionId = paid.TransactionId);
            Player.Frame();
            var unconfirmed = new StorePurchaseMessage((int)InAppProductType.Price099, StoreType.Chips, transactionId, "USD", 0.99);
            var unpaid = new StorePurchaseMessage((int)InAppProductType.Price4999, StoreType.Chips, "transaction-made-up", "USD", 49.99);
            SavePlayer(unconfirmed, unpaid);
            _game.Start();

            Assert.Equal(2, _game.Server.Received.Count(r => r.Code == OperationCode.StorePurchase));
            // Only the paid 0.99 package is credited, 5000 chips over the start and no jokers; the
            // made-up transaction stays saved.
            Assert.Equal(PokerServer.kStartingChips + 5000, _game.Server.FindPlayer(kPlayerId).Person.Chips);
            Assert.Equal(PokerServer.kStartingJokers, _game.Server.FindPlayer(kPlayerId).Person.Jokers);
            Assert.Equal("transaction-made-up", _game.SavedModel.StorePurchases.Single().TransactionId);

            // its confirmation lost again: the server had it, so it adds nothing; the client forgets it all the same
            SavePlayer(unconfirmed);
            _game.Start();

            // The third request is the resent purchase, which adds no chips since the server
            // already had it.
            Assert.Equal(3, _game.Server.Received.Count(r => r.Code == OperationCode.StorePurchase));
            Assert.Equal(PokerServer.kStartingChips + 5000, _game.Server.FindPlayer(kPlayerId).Person.Chips);
            Assert.Empty(_game.SavedModel.StorePurchases);
        }

        private void SavePlayer(params StorePurchaseMessage[] storePurchases)
        {
            var model = new AppModel { PlayerID = kPlayerId, TutorialFinished = true, GameSettings = new GameSettings() };
            model.StorePurchases.AddRange(storePurchases);
            _game.SaveModel(model);
        }

        // a returning player whose daily bonus is collected: the lobby, past the Facebook window, then GET CHIPS
        private void OpenStore()
        {
            // EnterLobby leaves the player in the lobby, so the store button is on screen.
            _game.EnterLobby(kPlayerId);
            _game.Do("click StoreSubMenuButton");
        }
    }
}
