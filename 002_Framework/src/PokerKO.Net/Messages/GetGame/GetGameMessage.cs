/*
 * Asks for one game's state by its GameId.
 */
using PokerKO;

namespace PokerKO.Net.Messages.GetGame
{
    public sealed class GetGameMessage : NetworkMessage
    {
        [Field(1)]
        public string GameId;
    }
}
