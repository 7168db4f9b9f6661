/*
 * End-of-game result with scores, rewards, forfeit flags, highest hands, the person, revealed
 * cards and a draw result. The three properties derive the outcome and, having no Field attribute,
 * are not serialized.
 */
using PokerKO.Domain;
using PokerKO.TO;

namespace PokerKO.Net.Messages
{
	public sealed class GameOverMessage : NetworkMessage
	{
		[Field (0x00)]
		public int UserScore;
		
		[Field (0x01)]
		public int OpponentScore;

		[Field (0x02)]
		public int ChipReward;
		
		[Field (0x03)]
		public int JokerReward;

		[Field (0x04)]
		public int ExperiencePoints;
		
		[Field (0x05)]
		public bool IsForfeit;

		[Field (0x06)]
		public bool IsEnemyForfeit;
		
		[Field (0x07)]
		public HandRankTO UserHighestHand;

		[Field (0x08)]
		public HandRankTO OpponentHighestHand;

		[Field (0x09)]
		public Person Person;	

		[Field (0x0c)]
		public RevealedCard[] Cards;	

		[Field (0x0d)]
		public DrawResult DrawResult;

		public GameOverMessage ()
		{
		}
		
		public bool IsVictory {
			get {
				// The player's own forfeit always loses: UserScore 3 against 2 with IsForfeit true
				// gives false, while an enemy forfeit wins even at 0 against 5.
				return (UserScore > OpponentScore || IsEnemyForfeit) && !IsForfeit;
			}
		}
		
		public bool IsPerfectVictory {
			get {
				return UserScore == Card.MAX_HANDS && IsVictory && !IsEnemyForfeit;
			}
		}
		
		public bool IsPerfectLoss {
			get {
				return OpponentScore == Card.MAX_HANDS && !IsForfeit;
			}
		}
	}
}
