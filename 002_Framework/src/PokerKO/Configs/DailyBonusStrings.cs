/*
 * Holds default texts for the daily bonus view: a map from each bonus kind to its caption and
 * description, plus a share label.
 */
using System;
using System.Collections.Generic;

namespace PokerKO.Configs
{
    public sealed class DailyBonusStrings : TransferObject
    {
        /// <summary>
        /// By default the map has one entry for each BonusType member; reading a missing key
        /// through the indexer throws KeyNotFoundException.
        /// </summary>
        [Field(0)]
        public Dictionary<BonusType, Bonus> BonusMap = new Dictionary<BonusType,Bonus>
        {
            {BonusType.MegaBonus, new Bonus("MEGA BONUS", "Mega bonus description")},
            {BonusType.FriendsBonus, new Bonus("FRIENDS BONUS", "Friends bonus description")},
            {BonusType.ConsecutiveBonus, new Bonus("DAYS BONUS", "Days bonus description")}
        };

        [Field(1)]
        public String Share = "Share coins with friends";

        public sealed class Bonus : TransferObject
        {
            [Field(0)]
            public String Caption;
            [Field(1)]
            public String Description;

            /// <summary>
            /// Leaves Caption and Description null.
            /// </summary>
            public Bonus()
            {
            }

            public Bonus(String caption, String description)
            {
                this.Caption = caption;
                this.Description = description;
            }
        }

        /// <summary>
        /// The values are set explicitly, so reordering the members keeps each number.
        /// </summary>
        public enum BonusType
        {
            MegaBonus = 0,
            FriendsBonus = 1,
            ConsecutiveBonus = 2
        }
    }
}
