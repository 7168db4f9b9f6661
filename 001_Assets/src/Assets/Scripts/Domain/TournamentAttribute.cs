using System;

namespace PokerKO.Domain
{
	// Marks the GameType values that are tournaments.
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TournamentAttribute : Attribute
	{
	}

	public static class GameTypeExtensions
	{
		/// <summary>
		/// Goes through reflection on every call (EnumUtils.GetAttribute).
		/// </summary>
		public static bool IsTournament(this GameType gameType)
		{
			return gameType.HasAttribute<TournamentAttribute>();
		}
	}
}
