/*
 * Holds the two default caption texts for the connection status window, tagged as Field 0 and 1.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class ConnectionWindowStrings : TransferObject
    {
        [Field(0)]
        public String ConnectionLostWindowCaption = "RECONNECTING";
        [Field(1)]
        public String ConnectionNotYetEstablishedWindowCaption = "CONNECTION LOST";
    }
}
