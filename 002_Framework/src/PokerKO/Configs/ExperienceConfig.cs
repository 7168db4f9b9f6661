using System;
using System.Collections.Generic;
using System.Linq;
using PokerKO.Domain;

namespace PokerKO.Configs
{
	public sealed class ExperienceConfig : TransferObject, IExperienceConfig
	{
		private const int kMaxLevel = 50;

		// level -> experience needed to pass it
		[Field(0)]
		public Dictionary<int, int> ExperiencePointsForLevel;

		// experience for a won hand, for every rank (the hand-rank info lists them, a won high rank flies its experience);
		// the low ranks earn none
		[Field(1)]
		public Dictionary<HandRankType, int> ExperiencePerHand;

		[Field(2)]
		public int BuyInChipsPerExperiencePoint;

		[Field(3)]
		public int ExperienceForPerfectWin;

		public ExperienceConfig()
		{
			// Keys run 0 to 50. Levels 0 and 1 both need 100, then 100 per level, so level 50
			// needs 5000.
			ExperiencePointsForLevel = Enumerable.Range(0, kMaxLevel + 1).ToDictionary(level => level, level => 100 * Math.Max(level, 1));
			ExperiencePerHand = new Dictionary<HandRankType, int>
			{
				{HandRankType.HighCard, 0},
				{HandRankType.OnePair, 0},
				{HandRankType.TwoPairs, 0},
				{HandRankType.ThreeOfKind, 4},
				{HandRankType.Straight, 5},
				{HandRankType.Flush, 6},
				{HandRankType.FullHouse, 8},
				{HandRankType.FourOfKind, 10},
				{HandRankType.StraightFlush, 15},
				{HandRankType.RoyalFlush, 20},
				{HandRankType.FiveOfAKind, 25},
				{HandRankType.PokerKO, 30},
				{HandRankType.FiveOfAKindKO, 40},
				{HandRankType.RoyalPokerKO, 50}
			};
			BuyInChipsPerExperiencePoint = 1000;
			ExperienceForPerfectWin = 50;
		}

		public int MaxLevel
		{
			// This is the largest key, 50 by default. An empty dictionary throws here.
			get { return ExperiencePointsForLevel.Keys.Max(); }
		}

		public int GetLevelUpExperience(int level)
		{
			// A level with no key throws KeyNotFoundException.
			return ExperiencePointsForLevel[level];
		}
	}
}
