/*
 * Holds default texts for the lobby: level and store labels, the play-mode buttons, the tournament
 * scroll items, challenge notices, the quit confirmation, and the survey prompt with its link.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class LobbySceneStrings : TransferObject
    {
        [Field(0)]
        public String Level = "LEVEL {0}";
        [Field(1)]
        public String StoreButton = "GET CHIPS";
        /// <summary>
        /// Format string for the time left on an offer; with 6 it reads '6 HOURS LEFT'.
        /// </summary>
        [Field(2)]
        public String StoreOfferFormat = "{0} HOURS LEFT";
        [Field(3)]
        public String Tournament = "TOURNAMENT";
        [Field(4)]
        public String Quickplay = "QUICK PLAY";
        [Field(5)]
        public String PlayWithFriends = "PLAY vs. FRIENDS";
        [Field(6)]
        public String Friends = "FRIENDS";
        [Field(7)]
        public String Inbox = "INBOX";
        [Field(8)]
        public String Bonus = "Bonus";
        /// <summary>
        /// The tournament scroll texts take the level or buy-in as {0}; with 3 and 250 they read
        /// 'lvl 3' and 'Buy in 250'.
        /// </summary>
        [Field(9)]
        public String TournamentScrollLevel = "lvl {0}";
        [Field(10)]
        public String TournamentScrollPrize = "1st Prize";
        [Field(11)]
        public String TournamentScrollBuyIn = "Buy in {0}";
        [Field(12)]
        public String ChallengingBusyPlayerCaption = "CHALLENGING";
        [Field(13)]
        public String ChallengingBusyPlayerText = "Opponent is busy. He will be notified about the challenge";
        [Field(14)]
        public String IncomingChallengeText = "has challenged you for a game";
        /// <summary>
        /// The quit window has its own title, text and two button labels, kept as fields separate
        /// from the matching ones in other string sets.
        /// </summary>
        [Field(15)]
        public String QuitGameWindowTitle = "GAME QUITTING";
        [Field(16)]
        public String QuitGameWindowDescription = "Are you sure that you want to exit the game?";
        [Field(17)]
        public String QuitGameWindowOkButton = "OK";
        [Field(18)]
        public String QuitGameWindowCancelButton = "CANCEL";
        [Field(19)]
        public String SurveyWindowFirstLine = "BE THE FIRST TO TEST OUR APP!";
        [Field(20)]
        public String SurveyWindowSecondLine = "Don't forget to answer the Q :)";
        [Field(21)]
        public String SurveyWindowButton = "START NOW";
        /// <summary>
        /// Holds a link rather than display text.
        /// </summary>
        [Field(22)]
        public String SurveyUrl = "http://survey.example/forms/app-survey";
    }
}
