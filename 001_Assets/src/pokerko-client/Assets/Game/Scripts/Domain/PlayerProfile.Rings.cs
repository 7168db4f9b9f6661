using System;
using System.Collections.Generic;
using System.Linq;

namespace PokerKO.Domain
{
	public sealed partial class PlayerProfile
	{
		// one ring per tournament, in the order of GameType
		private void InitRings()
		{
			TournamentStats = Enum.GetValues(typeof(GameType)).Cast<GameType>()
				.Where(type => type.IsTournament())
				.Select(type => new TournamentRing(type))
				.ToList();
		}
	}
}
