/*
 * Holds default texts for the store: the level caption, sale line, code redemption input and
 * buttons, and joker count labels.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class StoreStrings : TransferObject
    {
        [Field(0)]
        public String Caption = "LEVEL {0} STORE";

        /// <summary>
        /// With 300 it reads 'was 300'; no field in this class uses numbers 1, 3 or 4.
        /// </summary>
        [Field(2)]
        public String SaleFormat = "was {0}";

        [Field(5)]
        public String EnterCode = "ENTER CODE HERE...";
        [Field(6)]
        public String RedeemButton = "REDEEM";
        [Field(7)]
        public String GetFreeButton = "GET FREE";
        [Field(8)]
        public String SingleJokerText = "JOKER";
        [Field(9)]
        public String MulitpleJokersText = "JOKERS";
    }
}
