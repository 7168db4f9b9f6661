/*
 * Holds the default caption, message and store button label of the window shown for an outdated
 * version.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class OutdatedVersionWindowStrings : TransferObject
    {
        [Field(0)]
        public String Caption = "OUTDATED VERSION";
        [Field(1)]
        public String Text = "Visit store for an update";
        [Field(2)]
        public String StoreButton = "Store";
    }
}
