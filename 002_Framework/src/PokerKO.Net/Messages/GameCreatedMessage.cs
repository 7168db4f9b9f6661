/*
 * Two game-start messages: one announces a created game with both persons, the buy-in and the
 * opponent type, and the other carries each side's card array and win count.
 */
using PokerKO.Domain;

namespace PokerKO.Net.Messages
{
	public sealed class GameCreatedMessage : NetworkMessage
	{
		[Field (0x00)]
		public GameInfo Game;

		[Field (0x01)]
		public Person Opponent;

		[Field (0x02)]
		public int BuyIn;

		[Field (0x03)]
		public Person Player;

		[Field (0x04)]
		public int OpponentType;

		public GameCreatedMessage ()
		{
		}
		
		/// <summary>
		/// Arguments run game, opponent, player, buy-in, opponent type, so player and buy-in come
		/// in the reverse order of their field indices 0x03 and 0x02.
		/// </summary>
		public GameCreatedMessage (GameInfo game, Person opponent, Person player, int buyIn, int opponentType)
		{
			Game = game;
			Opponent = opponent;
			BuyIn = buyIn;
			Player = player;
			OpponentType = opponentType;
		}
	}
	
	public sealed class DealingMessage : NetworkMessage
	{
		[Field (0x00)]
		public Card[] PlayerCards;
		
		[Field (0x01)]
		public Card[] OpponentCards;
	
		[Field (0x02)]
		public int PlayerWins;	
		
		[Field (0x03)]
		public int OpponentWins;
		
		public DealingMessage ()
		{
		}
	}
}
