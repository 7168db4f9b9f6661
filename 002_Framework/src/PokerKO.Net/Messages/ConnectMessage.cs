/*
 * Carries a player id, a version and a Time stamped from the local clock as a Unix timestamp at
 * construction.
 */
using System;
using SyroLio.Extentions;

namespace PokerKO.Net.Messages
{
    public sealed class ConnectMessage : TransferObject
    {
        [Field(1)]
        public string PlayerId;

        [Field(2)]
        public double Time;

        [Field(3)]
        public int Version;



        public ConnectMessage()
        {
            Time = DateTime.Now.ToUnixTimestamp();
        }


        /// <summary>
        /// Chains to this(), so Time is stamped before PlayerId is set.
        /// </summary>
        public ConnectMessage(string playerId) : this()
        {
            PlayerId = playerId;
        }
    }
}
