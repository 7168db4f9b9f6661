/*
 * Holds a player's hand statistics: highest win, hands won and lost, consecutive wins, total chips
 * won and the best hand reached.
 */
using SyroLio.Core;

namespace PokerKO.Domain
{
	public sealed class ExtendedStats : Observable
	{
		public int HighestWin;
		public int HandsWon;
		public int HandsLost;
		public int ConsecutiveWins;
		public int TotalChipsWon;
		public HandRank HighestHand;

		public ExtendedStats(int highestWin, int handsWon, int handsLost, int consecutiveWins, int totalChipsWon, HandRank highestHand)
		{
			HighestWin = highestWin;
			HandsWon = handsWon;
			HandsLost = handsLost;
			ConsecutiveWins = consecutiveWins;
			TotalChipsWon = totalChipsWon;
			// Builds a new HandRank from the given hand's cards instead of storing the argument
			// itself.
			HighestHand = new HandRank(highestHand.Cards);
		}

		public ExtendedStats(ExtendedStats other)
		{
			HighestWin = other.HighestWin;
			HandsWon = other.HandsWon;
			HandsLost = other.HandsLost;
			HighestHand = other.HighestHand;
			ConsecutiveWins = other.ConsecutiveWins;
			TotalChipsWon = other.TotalChipsWon;
		}

		public ExtendedStats()
		{
			// The numeric fields start at zero, so only the highest hand needs to be created here.
			HighestHand = new HandRank();
		}
	}
}
