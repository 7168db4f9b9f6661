/*
 * Holds the default caption of the hand ranks submenu as Field 0.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class HandRanksSubmenuStrings : TransferObject
    {
        [Field(0)]
        public String Caption = "HAND RANKS";
    }
}
