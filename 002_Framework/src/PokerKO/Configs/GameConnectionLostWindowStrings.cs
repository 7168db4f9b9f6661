/*
 * Holds the default description and button label of the window shown when a game connection drops.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class GameConnectionLostWindowStrings : TransferObject
    {
        [Field(0)]
        public String Description = "CONNECTION LOST";
        [Field(1)]
        public String Button = "OK";

    }
}
