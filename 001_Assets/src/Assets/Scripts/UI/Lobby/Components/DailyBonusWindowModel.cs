/*
 * Holds the daily bonus window's data. The constructor fills the wheel section values, scaled to
 * the player's level, and the controller writes the server's collect results into the public
 * fields.
 */
using System.Collections.Generic;
using SyroLio.Core;
using PokerKO.Domain;
using UnityEngine;

namespace PokerKO.UI.Lobby.Components
{
    public sealed class DailyBonusWindowModel : Observable
    {
        public readonly int[] DailyBonusMegaBonusArray;
        public readonly GameSettings GameSettings;
        public readonly int FriendsCount;
        public int FriendsChips;
        public int ConsecutiveDaysCount;
        public int ConsecutiveDaysChips;
        public int RouletteChips;
        public int Jokers;
        public int TotalChips;

        public DailyBonusWindowModel(GameSettings gameSettings, int friendsCount)
        {
            // The player's level indexes BasePrizeAmountByLevel directly, so the config array must
            // cover that level.
            int levelPrize = AppConfig.DailyBonusConfig.Config.BasePrizeAmountByLevel[AppModel.Instance.PlayerProfile.Stats.Level];
            List<int> megaBonuses = new List<int>();
            int[] baseNumberArray = AppConfig.DailyBonusConfig.Config.BaseNumberArray;
            foreach (int baseNumber in baseNumberArray)
            {
                // Each base number is scaled by the ratio of the level prize to the level-1 prize.
                // For example, base 500, a level-1 prize of 1000 and a level prize of 3000 give
                // 0.5 × 3000 = 1500.
                float ratio = (float)baseNumber / AppConfig.DailyBonusConfig.Config.BasePrizeAmountByLevel[1];
                megaBonuses.Add(Mathf.RoundToInt(ratio * levelPrize));
            }
            DailyBonusMegaBonusArray = megaBonuses.ToArray();
            GameSettings = gameSettings;
            FriendsCount = friendsCount;
        }
    }
}
