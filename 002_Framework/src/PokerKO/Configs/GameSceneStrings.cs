/*
 * Holds default texts for the in-game screen: joker hints, player stats labels, fold and forfeit
 * confirmations, betting action labels, announcements of your own and your opponent's actions,
 * turn prompts, skipped-turn warnings and disconnect notices. Texts come in matching pairs for you
 * and for your opponent, each pair member a separate field, so either side's wording can change
 * alone.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class GameSceneStrings : TransferObject
    {
        [Field(0)]
        public String Joker = "JOKER";
        [Field(1)]
        public String JokerHelpMessage = "Tap a card you want to open";
        [Field(2)]
        public String InsufficientJokersMessage = "Not enough jokers";
        [Field(3)]
        public String Chat = "CHAT";
        [Field(4)]
        public String Level = "LEVEL";
        [Field(5)]
        public String WinLoss = "W:L";
        /// <summary>
        /// A literal score text, not a format string.
        /// </summary>
        [Field(6)]
        public String PerfectWinLoss = "5:0";
        [Field(7)]
        public String FoldWindowTitle = "FOLD";
        [Field(8)]
        public String FoldWindowDescription = "Are you sure that you want to fold?";
        [Field(9)]
        public String ForfeitWindowTitle = "GAME FORFEITING";
        [Field(10)]
        public String ForfeitWindowDescription = "Are you sure that you want to forfeit the game?";
        [Field(11)]
        public String ForfeitWindowOkButton = "OK";
        [Field(12)]
        public String ForfeitWindowCancelButton = "CANCEL";
        /// <summary>
        /// Field numbers do not follow declaration order: Call, YouCalled and YourOpponentCalled
        /// use 35, 36 and 37, while their neighbours use 13 to 34; every number in the class is
        /// distinct.
        /// </summary>
        [Field(13)]
        public String Check = "Check";
        [Field(35)]
        public String Call = "Call";
        [Field(14)]
        public String AllIn = "All in";
        [Field(15)]
        public String Raise = "Raise";
        [Field(16)]
        public String Bet = "Bet";
        [Field(17)]
        public String Fold = "Fold";
        /// <summary>
        /// Action texts take the amount as {0}; with 200, YouBet reads 'Bet 200' and YouRaise reads
        /// 'Raised to 200'.
        /// </summary>
        [Field(18)]
        public String YouBet = "Bet {0}";
        /// <summary>
        /// Has a {0} placeholder like the other amount texts, so an amount passed in appears after
        /// 'Checked'.
        /// </summary>
        [Field(19)]
        public String YouCheck = "Checked {0}";
        [Field(36)]
        public String YouCalled = "Called {0}";
        [Field(20)]
        public String YouRaise = "Raised to {0}";
        /// <summary>
        /// Has no placeholder, so it reads 'Folded' whatever is passed.
        /// </summary>
        [Field(21)]
        public String YouFolded = "Folded";
        [Field(22)]
        public String YourOpponentBets = "Bets {0}";
       

        [Field(23)]
        public String YourOpponentChecked = "Checked {0}";
        [Field(37)]
        public String YourOpponentCalled = "Called {0}";
        [Field(24)]
        public String YourOpponentRaised = "Raised to {0}";
        [Field(25)]
        public String YourOpponentFolded = "Folded";
        [Field(26)]
        public String YourEliminationTurn = "Turn to eliminate hand";
        [Field(27)]
        public String OpponentsEliminationTurn = "Turn to eliminate hand";
        [Field(28)]
        public String YourBettingTurn = "Turn to bet";
        [Field(29)]
        public String OpponentBettingTurn = "Turn to bet";
        [Field(30)]
        public String SkipTurnCaption = "Turn time ran out";
        [Field(31)]
        public String SkipTurnWarningText = "If you skip another turn, you lose";
        [Field(32)]
        public String IncomingChallengeText = "You have new challenge in your Inbox";
        [Field(33)]
        public String OpponentDisconnectTitle = "OPPONENT DISCONNECT";
        [Field(34)]
        public String OpponentDisconnectText = "Your opponent has left the game";
    }
}
