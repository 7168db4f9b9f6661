/*
 * Builds, for each level from 0 to 50, a window of four stakes that slides along a fixed ladder of
 * stakes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PokerKO.Domain;

namespace PokerKO.Configs
{
	public sealed class StakesConfig : TransferObject
	{
		private const int kMaxLevel = 50;
		private const int kLevelsPerBand = 5;
		private const int kStakesPerLevel = 4;
		private static readonly int[] kStakes = { 500, 1000, 2500, 5000, 10000, 25000, 50000, 100000, 250000, 500000, 1000000, 2500000, 5000000 };

		[Field(0)]
		public Dictionary<int, StakeInfo> StakesByLevel;

		public StakesConfig()
		{
			// each band of levels opens the next stake
			StakesByLevel = Enumerable.Range(0, kMaxLevel + 1).ToDictionary(level => level, level =>
			{
				// Level 12 gives 11 / 5 = 2, so stakes 2500 to 25000. From level 46 the cap of 13
				// - 4 = 9 holds.
				int first = Math.Min(Math.Max(level - 1, 0) / kLevelsPerBand, kStakes.Length - kStakesPerLevel);
				return new StakeInfo(kStakes.Skip(first).Take(kStakesPerLevel).ToArray(), 0);
			});
		}
	}
}
