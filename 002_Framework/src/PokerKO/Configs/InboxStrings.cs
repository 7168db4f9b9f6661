/*
 * Holds default texts for the inbox and its gifts and challenges tabs: item action buttons, gift
 * and offer lines, and the empty-tab messages with their buttons.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class InboxStrings : TransferObject
    {
        [Field(0)]
        public String Caption = "INBOX";
        [Field(1)]
        public String GiftsTab = "GIFTS";
        [Field(2)]
        public String ChallengesTab = "CHALLENGES";
        [Field(3)]
        public String CollectInboxItemText = "COLLECT";
        [Field(4)]
        public String BuyText = "BUY";
        [Field(5)]
        public String SendText = "SEND";
        /// <summary>
        /// Takes two arguments in order, chips and then price; with 5000 and '$1.99' it reads 'Buy
        /// 5000 chips for $1.99'.
        /// </summary>
        [Field(6)]
        public String SpecialOfferFormat = "Buy {0} chips for {1}";
        [Field(7)]
        public String GiftRequestText = "Asked for a GIFT";
        [Field(8)]
        public String ChipsReceivedText = "Sent you a GIFT";
        /// <summary>
        /// The dollar sign is literal text before the placeholder, so formatting 2 yields 'FOR $2'.
        /// </summary>
        [Field(9)]
        public String BuyInTextFormat = "FOR ${0}";
        [Field(10)]
        public String ChallengeAcceptText = "ACCEPT";
        [Field(11)]
        public String CasinoChipsReceivedText = "GIFT FROM GRAND TABLE";
        [Field(12)]
        public String NoGiftsText = "YOU DON'T HAVE GIFTS";
        [Field(13)]
        public String NoChallengesText = "YOU DON'T HAVE CHALLENGES";
        [Field(14)]
        public String NoGiftsButton = "ASK FOR GIFTS";
        [Field(15)]
        public String NoChallengesButton = "CHALLENGE";
    }
}
