/*
 * Holds default texts for the account connect window, which lists the benefits of linking the
 * social account.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class FacebookConnectStrings : TransferObject
    {
        [Field(0)]
        public String Caption = "FACEBOOK CONNECT";
        [Field(1)]
        public String BenefitsText = "Connect Facebook to save your progress and get great benefits";
        /// <summary>
        /// Composite format string; formatted with 500 it reads 'Get additional 500 chips'.
        /// </summary>
        [Field(2)]
        public String AdditionalChips = "Get additional {0} chips";
        [Field(3)]
        public String HigherDailyBonus = "Get higher daily bonuses";
        [Field(4)]
        public String FriendGifts = "Receive gifts from friends";
        [Field(5)]
        public String FriendChallenge = "Challenge Friends";
    }
}
