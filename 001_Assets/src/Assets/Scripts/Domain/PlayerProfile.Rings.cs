using System;
using System.Collections.Generic;
using System.Linq;

namespace PokerKO.Domain
{
	public sealed partial class PlayerProfile
	{
		// One ring (the player's progress) for each tournament, all at level 0 until the server's profile arrives.
		public void InitRings()
		{
			TournamentStats = new List<TournamentRing>();
			// Distinct because GetValues lists a value once for each name, and a value with two
			// names would otherwise get two rings.
			foreach (var type in Enum.GetValues(typeof(GameType)).Cast<GameType>().Distinct())
			{
				if (type.IsTournament())
				{
					TournamentStats.Add(new TournamentRing(type));
				}
			}
		}
	}
}
