/*
 * Holds default labels for the profile view: the level, inbox and chips headers, and the
 * statistics rows for win ratios, streaks, totals, highest win, tournament wins and best hand.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class ProfileStrings : TransferObject
    {
        [Field(0)]
        public String Caption = "PROFILE";
        [Field(1)]
        public String Level = "LEVEL";
        [Field(2)]
        public String Inbox = "INBOX";
        [Field(3)]
        public String Chips = "Chips";
        [Field(4)]
        public String WinLoss = "W:L";
        [Field(5)]
        public String HandsWinLoss = "Hands W:L";
        [Field(6)]
        public String ConsecutiveWins = "Wins in a row";
        [Field(7)]
        public String TotalChipsWon = "Chips won";
        /// <summary>
        /// A literal score text, not a format string, with the same default as in the game scene
        /// strings.
        /// </summary>
        [Field(8)]
        public String PerfectWinLoss = "5:0";
        [Field(9)]
        public String HighestWin = "Highest win";
        [Field(10)]
        public String TournamentWins = "Tournament wins";
        [Field(11)]
        public String HighestHand = "Highest hand";
    }
}
