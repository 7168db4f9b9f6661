/*
 * Holds the default question and the yes and no button labels of the rate-us prompt.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class RateUsStrings : TransferObject
    {
        [Field(0)]
        public String Description = "Would you like to rate us and help other players enjoy the game?";
        [Field(1)]
        public String ConfirmButton = "YES";
        [Field(2)]
        public String CancelButton = "NO";
    }
}
