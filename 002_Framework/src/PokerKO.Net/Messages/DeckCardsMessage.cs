/*
 * A response holding one card for the player and one for the opponent, at indices 0x00 and 0x01.
 */
using PokerKO.Domain;
using PokerKO.Net.Messages;

namespace PokerKO.Net {
    public sealed class DeckCardsMessage : ResponseMessage
    {
        [Field (0x00)]
        public Card PlayerCard;

        [Field (0x01)]
        public Card OpponentCard;
        
        public DeckCardsMessage ()
        {
        }
    }
}
