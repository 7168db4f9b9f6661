using System;
using System.Collections.Generic;
using Net.Messages.UpdateFriends;
using PokerKO;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages;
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
        public void ListNotSetIsLeftOutAndTheOtherListArrives()
        {
            var sent = new UpdateFriendsMessage { AddedFriends = new List<string> { "friend" } };

            var received = (UpdateFriendsMessage)NetworkMessage.Deserialize(TransferObject.Serialize(sent));

            Assert.Null(received.RemovedFriends);
            Assert.Equal(new[] { "friend" }, received.AddedFriends);
        }

        // no message of the game has such a field yet
        private sealed class DatesAndSuits : TransferObject
        {
            [Field(0)] public DateTime[] Dates;
            [Field(1)] public List<CardSuit> Suits;
        }

        [Fact]
        public void DatesAndEnumsInCollectionsGoAsSimpleTypesAndComeBack()
        {
            var date = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);

            var data = TransferObject.Serialize(new DatesAndSuits { Dates = new[] { date }, Suits = new List<CardSuit> { CardSuit.Hearts } });
            var received = TransferObject.Deserialize<DatesAndSuits>(data);

            Assert.Equal(date.ToFileTimeUtc(), ((Dictionary<byte, object>)data[0])[0]);
            Assert.Equal("Hearts", ((Dictionary<byte, object>)data[1])[0]);
            Assert.Equal(date, received.Dates[0]);
            Assert.Equal(CardSuit.Hearts, received.Suits[0]);
        }

        [Fact]
        public void UnknownMessageTypeIsRefused()
        {
            var data = new Dictionary<byte, object> { { NetworkMessage.FIELD_MESSAGE_TYPE, "PokerKO.NoSuchMessage" } };

            Assert.ThrowsAny<System.Exception>(() => NetworkMessage.Deserialize(data));
        }
    }
}
