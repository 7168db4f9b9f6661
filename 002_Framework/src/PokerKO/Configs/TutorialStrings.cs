/*
 * Holds default texts for the guided tutorial: the start prompts in lobby and game, hints for
 * placing cards, choosing hands and using jokers, notes on hand types, and warnings. Most steps
 * come as a first-line and second-line pair, each line a separate field.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class TutorialStrings : TransferObject
    {
        [Field(0)]
        public String StartTutorialLobbyScreenFirstLine = "Ready to start your Grand Table Career?";
        /// <summary>
        /// Uses typographic quotation marks, not ASCII ones.
        /// </summary>
        [Field(1)]
        public String StartTutorialLobbyScreenSecondLine = "Press “quick play” to start the tutorial";
        [Field(2)]
        public String StartTutorialWindowCaption = "TUTORIAL";
        [Field(3)]
        public String StartTutorialGameScreenFirstLine = "Play 5 simultaneous hands of poker";
        [Field(4)]
        public String StartTutorialGameScreenSecondLine = "You need to win 3 and more";
        [Field(5)]
        public String StartTutorialButton = "START";
        [Field(6)]
        public String SelectPrimaryHandFirstLine = "PLACE CARD HERE";
        [Field(7)]
        public String SelectSecondaryHandFirstLine = "CHOOSE FROM OPTIONS";
        [Field(8)]
        public String SelectSecondaryHandSecondLine = "You need to complete a full row";
        [Field(9)]
        public String UserJokerFirstLine = "CLICK A JOKER";
        [Field(10)]
        public String UserJokerSecondLine = "to reveal a hidden card";
        [Field(11)]
        public String JokerPickCardFirstLine = "CLICK A CARD";
        [Field(12)]
        public String JokerPickCardSecondLine = "that you want to reveal";
        /// <summary>
        /// Fixed texts for particular hands, unlike the format string at field 21, which takes the
        /// hand name.
        /// </summary>
        [Field(13)]
        public String Flush = "You have a potential FLUSH";
        [Field(14)]
        public String Aces = "You have a pair of ACES";
        [Field(15)]
        public String Straight = "You have a potential STRAIGHT";
        [Field(16)]
        public String TryOnYourOwn = "TRY ON YOUR OWN";
        /// <summary>
        /// The backslash-n escape is a newline, so this text spans two lines.
        /// </summary>
        [Field(17)]
        public String OppositeHands = "EACH HAND PLAYS \nOPPOSITE HAND";
        [Field(18)]
        public String StatisticsFirstLine = "SINGLE DECK GAME";
        [Field(19)]
        public String StatisticsSecondLine = "Use stats to help your decisions";
        /// <summary>
        /// Plain text; the allowed number of skipped turns is written into it, not passed in.
        /// </summary>
        [Field(20)]
        public String SkipTurnWarningText = "If you skip more than 1 turn in a real game, you lose";
        /// <summary>
        /// Format string; with 'STRAIGHT' it reads 'You have a potential STRAIGHT'.
        /// </summary>
        [Field(21)]
        public String BetterChoiceText = "You have a potential {0}";
        [Field(22)]
        public String HiddenCards = "YOUR OPPONENT CAN'T SEE \nTHE LAST ROW OF CARDS";
    }
}
