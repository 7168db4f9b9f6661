using PokerKO.Domain;

namespace PokerKO.Net
{
	public sealed class GetLeaderboardMessage : Messages.NetworkMessage
	{
		[Field (0x00)]
		public GameType Type;

		public GetLeaderboardMessage ()
		{
		}

		public GetLeaderboardMessage (GameType type)
		{
			Type = type;
		}
	}

	public sealed class GetLeaderboardResponseMessage : Messages.NetworkMessage
	{
		// the top players of the tournament, best first, with their tournament victories
		[Field (0x00)]
		public Person[] Players;

		[Field (0x01)]
		public int[] Wins;

		public GetLeaderboardResponseMessage ()
		{
			Players = new Person[0];
			Wins = new int[0];
		}
	}
}
