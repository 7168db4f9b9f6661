/*
 * Chips a player gives, or asks for when IsRequest is set.
 */
using PokerKO.Domain;

namespace PokerKO.Net.Messages.Gifts
{
    public sealed class Gift : DomainObject
    {
        [Field(3)] public bool IsRequest;
        [Field(4)] public int Chips;
    }
}
