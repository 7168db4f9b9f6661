/*
 * Holds the default hourly bonus chips for each level from 0 to 50.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PokerKO.Configs
{
	public sealed class HourlyBonusConfig : TransferObject
	{
		private const int kMaxLevel = 50;

		// level -> chips of the hourly bonus
		[Field(0)]
		public Dictionary<int, int> BasePrizeAmountByLevel;

		public HourlyBonusConfig()
		{
			// Levels 0 and 1 give 250, and each later level adds 50, so level 10 gives 700.
			BasePrizeAmountByLevel = Enumerable.Range(0, kMaxLevel + 1).ToDictionary(level => level, level => 250 + 50 * Math.Max(level - 1, 0));
		}
	}
}
