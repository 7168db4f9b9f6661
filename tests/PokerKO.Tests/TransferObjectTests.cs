using System.Collections.Generic;
using PokerKO;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages;
using PokerKO.Net.Messages.GetStoreItems;
using Xunit;

namespace PokerKO.Tests
{
    public class TransferObjectTests
    {
        [Fact]
        public void MessageWithNestedObjectsAndArraysSurvivesTheWire()
        {
            var sent = new DeckCardsMessage
            {
                PlayerCard = new Card(CardSuit.Hearts, CardNumber.Ace) { IsOpen = true },
                OpponentCard = new Card(CardSuit.Spades, CardNumber.Two),
                Message = "deal"
            };

            var received = (DeckCardsMessage)NetworkMessage.Deserialize(TransferObject.Serialize(sent));

            Assert.Equal(sent.Id, received.Id);
            Assert.Equal("deal", received.Message);
            Assert.True(received.PlayerCard.IsEqualTo(sent.PlayerCard));
            Assert.True(received.PlayerCard.IsOpen);
            Assert.True(received.OpponentCard.IsEqualTo(sent.OpponentCard));
        }

        [Fact]
        public void ArrayOfTransferObjectsKeepsOrderAndValues()
        {
            var sent = new GetStoreItemsResponseMessage
            {
                StoreItems = new[] { new StoreItem { ChipsAmount = 500, NormalPriceType = 1, SalePriceType = 2 }, new StoreItem { ChipsAmount = 2000, JokersAmount = 3 } }
            };

            var received = (GetStoreItemsResponseMessage)NetworkMessage.Deserialize(TransferObject.Serialize(sent));

            Assert.Equal(2, received.StoreItems.Length);
            Assert.Equal(500, received.StoreItems[0].ChipsAmount);
            Assert.True(received.StoreItems[0].IsSale);
            Assert.Equal(3, received.StoreItems[1].JokersAmount);
        }

        [Fact]
        public void UnknownMessageTypeIsRefused()
        {
            var data = new Dictionary<byte, object> { { NetworkMessage.FIELD_MESSAGE_TYPE, "PokerKO.NoSuchMessage" } };

            Assert.ThrowsAny<System.Exception>(() => NetworkMessage.Deserialize(data));
        }
    }
}
