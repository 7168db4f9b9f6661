using System;
using System.Collections.Generic;
using System.Linq;

namespace PokerKO.Configs
{
	public sealed class DailyBonusConfig : TransferObject
	{
		private const int kMaxLevel = 50;

		// level -> base prize of the daily bonus
		[Field(0)]
		public Dictionary<int, int> BasePrizeAmountByLevel;

		// the sectors of the roulette wheel at level 1 (one a section of the wheel's five)
		[Field(1)]
		public int[] BaseNumberArray;

		public DailyBonusConfig()
		{
			// Keys run 0 to 50. Levels 0 and 1 both give 1000, then each level adds 200, so level
			// 50 gives 10800.
			BasePrizeAmountByLevel = Enumerable.Range(0, kMaxLevel + 1).ToDictionary(level => level, level => 1000 + 200 * Math.Max(level - 1, 0));
			BaseNumberArray = new[] { 1000, 2500, 5000, 2000, 10000 };
		}
	}
}
