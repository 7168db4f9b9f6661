using System;
using PokerKO.Domain;

namespace PokerKO.Net.Messages.Gifts
{
    public sealed class Gift : DomainObject
    {
        [Field(1)] public string SenderId;
        [Field(2)] public string ReceiverId;
        [Field(3)] public bool IsRequest;
        [Field(4)] public int Chips;
        [Field(5)] public DateTime Date;

        public Gift() => Date = DateTime.UtcNow;
    }
}
