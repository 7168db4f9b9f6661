/*
 * The request and reply for collecting the daily bonus. The request sends the player's friend
 * count, and the reply splits the granted chips by roulette, friends and consecutive days, with
 * jokers and a chip total.
 */
namespace PokerKO.Net.Messages.CollectDailyBonus
{
	public sealed class CollectDailyBonusMessage : NetworkMessage
	{
		[Field (0x00)]
		public int FriendsCount;

		public CollectDailyBonusMessage ()
		{
		}

		public CollectDailyBonusMessage (int friendsCount)
		{
			FriendsCount = friendsCount;
		}
	}

	public sealed class CollectDailyBonusResponseMessage : NetworkMessage
	{
		[Field (0x00)]
		public int RouletteRollIndex;

		[Field (0x01)]
		public int RouletteRollChips;

		[Field (0x02)]
		public int FriendsCount;

		[Field (0x03)]
		public int FriendsChips;

		[Field (0x04)]
		public int ConsecutiveDaysCount;

		[Field (0x05)]
		public int ConsecutiveDaysChips;

		[Field (0x06)]
		public int Jokers;

		[Field (0x07)]
		public int TotalChips;

		public CollectDailyBonusResponseMessage ()
		{
		}
	}
}
