/*
 * Stores one daily bonus: the mega bonus index, friend and consecutive-day additions, day count,
 * joker reward and total. TotalSum is stored as passed and is not computed from the additions
 * here.
 */
namespace PokerKO.Domain
{
	public sealed class DailyBonusData : DomainObject
	{
		public readonly int MegaBonusIndex;
		public readonly int FriendsAddition;
		public readonly int ConsecutiveDaysAddition;
		public readonly int TotalSum;
		public readonly int ConsecutiveDaysCount;
		public readonly int JokerReward;

		public DailyBonusData(int megaBonusIndex, int friendsAddition, int consecutiveDaysAddition, int totalSum, int consecutiveDaysCount, int jokerReward)
		{
			MegaBonusIndex = megaBonusIndex;
			FriendsAddition = friendsAddition;
			ConsecutiveDaysAddition = consecutiveDaysAddition;
			TotalSum = totalSum;
			ConsecutiveDaysCount = consecutiveDaysCount;
			JokerReward = jokerReward;
		}
	}
}
