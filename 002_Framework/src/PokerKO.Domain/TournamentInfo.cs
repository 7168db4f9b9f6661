/*
 * Configuration of one tournament kind: size, buy-in, prize, experience, the level needed to enter
 * and the ring progression thresholds.
 */
using System.Collections.Generic;

namespace PokerKO.Domain
{
	public sealed class TournamentInfo : TransferObject
	{
		[Field (0x00)]
		public GameType Type;

		[Field (0x01)]
		public int PlayerCount;

		[Field (0x02)]
		public int BuyIn;

		[Field (0x03)]
		public int Prize;

		[Field (0x04)]
		public int Experience;

		[Field (0x05)]
		public int LevelRequirement;

		// ring level -> victories needed to reach the next ring level
		[Field (0x06)]
		public Dictionary<int, int> RingProgressRequirementByLevel;

		public TournamentInfo ()
		{
		}

		/// <summary>
		/// Stores each argument as given; the dictionary is kept by reference.
		/// </summary>
		public TournamentInfo (GameType type, int playerCount, int buyIn, int prize, int experience, int levelRequirement,
		                       Dictionary<int, int> ringProgressRequirementByLevel)
		{
			Type = type;
			PlayerCount = playerCount;
			BuyIn = buyIn;
			Prize = prize;
			Experience = experience;
			LevelRequirement = levelRequirement;
			RingProgressRequirementByLevel = ringProgressRequirementByLevel;
		}
	}
}
