/*
 * Checks that messages survive the round trip through TransferObject.Serialize and
 * NetworkMessage.Deserialize: nested cards and a string, one list set beside one left unset, and a
 * raw field dictionary naming a type that does not exist, which must throw.
 */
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

            // The cast checks that Deserialize rebuilds the concrete message type from the
            // serialized data.
            var received = (DeckCardsMessage)NetworkMessage.Deserialize(TransferObject.Serialize(sent));

            Assert.Equal(sent.Id, received.Id);
            Assert.Equal("deal", received.Message);
            Assert.True(received.PlayerCard.IsEqualTo(sent.PlayerCard));
            // The open flag is asserted on its own, so the value set on the sent card must arrive
            // too.
            Assert.True(received.PlayerCard.IsOpen);
            Assert.True(received.OpponentCard.IsEqualTo(sent.OpponentCard));
        }

        [Fact]
        public void ListNotSetIsLeftOutAndTheOtherListArrives()
        {
            var sent = new UpdateFriendsMessage { AddedFriends = new List<string> { "friend" } };

            var received = (UpdateFriendsMessage)NetworkMessage.Deserialize(TransferObject.Serialize(sent));

            // Never set on the sender, so it must come back null, not empty.
            Assert.Null(received.RemovedFriends);
            Assert.Equal(new[] { "friend" }, received.AddedFriends);
        }

        [Fact]
        public void UnknownMessageTypeIsRefused()
        {
            var data = new Dictionary<byte, object> { { NetworkMessage.FIELD_MESSAGE_TYPE, "PokerKO.NoSuchMessage" } };

            // ThrowsAny passes for any exception type, derived ones included.
            Assert.ThrowsAny<System.Exception>(() => NetworkMessage.Deserialize(data));
        }
    }
}
