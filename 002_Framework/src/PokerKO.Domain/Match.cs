/*
 * Describes a knockout match with two player ids, scores, a finish flag, a winner and each side's
 * highest hand. The helpers answer questions about one player by comparing ids with Player1 and
 * Player2.
 */
using PokerKO.TO;

namespace PokerKO.Domain
{
	// One match of a tournament tree; an empty player id means the seat is not decided yet.
	public sealed class Match : DomainObject
	{
		[Field (0x01)]
		public string Player1;

		[Field (0x02)]
		public string Player2;

		[Field (0x03)]
		public int Player1Score;

		[Field (0x04)]
		public int Player2Score;

		[Field (0x05)]
		public bool IsFinished;

		[Field (0x06)]
		public string Winner;

		[Field (0x07)]
		public HandRankTO Player1HighestHand;

		[Field (0x08)]
		public HandRankTO Player2HighestHand;

		public Match ()
		{
		}

		public bool HasPlayer (string playerId)
		{
			return !string.IsNullOrEmpty (playerId) && (Player1 == playerId || Player2 == playerId);
		}

		public string GetOpponent (string playerId)
		{
			// Returns Player1 for any id that is not Player1, including ids outside the match.
			return Player1 == playerId ? Player2 : Player1;
		}

		public HandRankTO GetHighestHand (string playerId)
		{
			return Player1 == playerId ? Player1HighestHand : Player2 == playerId ? Player2HighestHand : null;
		}
	}
}
