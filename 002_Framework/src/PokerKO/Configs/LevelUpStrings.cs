/*
 * Holds default texts for the level-up window: the level caption, the unlocked tournament line,
 * and the reward and stake labels shown with it.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class LevelUpStrings : TransferObject
    {
        /// <summary>
        /// Format string; with 12 it reads 'LEVEL 12'.
        /// </summary>
        [Field(0)]
        public String Caption = "LEVEL {0}";
        /// <summary>
        /// {0} takes the text placed before UNLOCKED.
        /// </summary>
        [Field(1)]
        public String TournamentUnlock = "{0} UNLOCKED";
        [Field(2)]
        public String TournamentFirstPrize = "1st Prize";
        [Field(3)]
        public String HourlyBonus = "HOURLY BONUS";
        [Field(4)]
        public String MaxDailyBonus = "MAX DAILY BONUS";
        [Field(5)]        
        public String MaximumStake = "MAXIMUM STAKE";
        [Field(6)]        
        public String Share = "SHARE";
        [Field(7)]
        public String Congratulations = "CONGRATULATIONS";
    }
}
