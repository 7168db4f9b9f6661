/*
 * Request with Skip and Limit counts, and reply with an array of GameChallengeInfo plus a separate
 * TotalCount; the array starts empty and TotalCount starts at 0.
 */
using PokerKO.Domain;

namespace PokerKO.Net.Messages.LoadGameChallenges
{
	public sealed class LoadGameChallengesMessage : NetworkMessage
	{
		[Field (0x00)]
		public int Skip;

		[Field (0x01)]
		public int Limit;

		public LoadGameChallengesMessage ()
		{
		}

		public LoadGameChallengesMessage (int skip, int limit)
		{
			Skip = skip;
			Limit = limit;
		}
	}

	public sealed class LoadGameChallengesResponseMessage : NetworkMessage
	{
		[Field (0x00)]
		public GameChallengeInfo[] Challenges;

		[Field (0x01)]
		public int TotalCount;

		public LoadGameChallengesResponseMessage ()
		{
			Challenges = new GameChallengeInfo[0];
		}
	}

	/// <summary>
	/// Each entry pairs a GameChallenge with the Person who sent it and an online flag.
	/// </summary>
	public sealed class GameChallengeInfo : TransferObject
	{
		[Field (0x00)]
		public GameChallenge GameChallenge;

		[Field (0x01)]
		public Person Sender;

		[Field (0x02)]
		public bool IsOnline;

		public GameChallengeInfo ()
		{
		}
	}
}
