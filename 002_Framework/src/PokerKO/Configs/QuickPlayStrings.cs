/*
 * Holds default texts for the quick play screen: caption, player stats labels, play button, buy-in
 * line and waiting message.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class QuickPlayStrings : TransferObject
    {
        [Field(0)]
        public String Caption = "QUICK PLAY";
        [Field(1)]
        public String Level = "LEVEL";
        [Field(2)]
        public String WinLoss = "W:L";
        [Field(3)]
        public String PerfectWinLoss = "5:0";
        [Field(4)]
        public String PlayButton = "PLAY";
        /// <summary>
        /// Format string; with 100 it reads 'Buy in 100'.
        /// </summary>
        [Field(5)]
        public String BuyIn = "Buy in {0}";
        [Field(6)]
        public String WaitingForOpponent = "Waiting for opponent...";

    }
}
