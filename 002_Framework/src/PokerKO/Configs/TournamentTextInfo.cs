/*
 * Carries the text for one tournament: its name, extra info, rule set text and a ring name per
 * level. The fields are filled through the four-argument constructor or one by one.
 */
using System;
using System.Collections.Generic;

namespace PokerKO.Configs
{
    public sealed class TournamentTextInfo : TransferObject
    {
        [Field(0)]
        public String Name;
        [Field(1)]
        public String AdditionalInfo;
        [Field(2)]
        public String RuleSet;
        [Field(3)]
        public Dictionary<Int32, String> RingNameByLevel;

        /// <summary>
        /// Leaves every field null, including the dictionary.
        /// </summary>
        public TournamentTextInfo()
        {
        }

        public TournamentTextInfo(String name, String additionalInfo, String ruleSet, Dictionary<Int32, String> ringNameByLevel)
        {
            this.Name = name;
            this.AdditionalInfo = additionalInfo;
            this.RuleSet = ruleSet;
            // Stores the caller's dictionary reference itself, so later changes to that dictionary
            // show through here.
            this.RingNameByLevel = ringNameByLevel;
        }
    }
}
