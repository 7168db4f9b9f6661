using PokerKO.Domain;

namespace PokerKO.Net.Messages
{
	// the extra card each player draws when a game ends in a tie
	public sealed class DrawResult : TransferObject
	{
		[Field (0x00)]
		public Card Player;

		[Field (0x01)]
		public Card Opponent;

		[Field (0x02)]
		public bool IsUserVictory;

		public DrawResult ()
		{
		}
	}
}
