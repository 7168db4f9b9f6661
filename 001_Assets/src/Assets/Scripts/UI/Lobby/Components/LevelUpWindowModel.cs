/*
 * Holds the read-only values the level-up popup displays; Observable lets the popup react to it.
 */
using PokerKO.Domain;
using SyroLio.Core;

namespace PokerKO.UI.Lobby.Components
{
	public sealed class LevelUpWindowModel : Observable
	{
		public readonly int Level;

		public readonly GameType TournamentTypeUnlocked;

		public readonly int HourlyBonusIncrease;

		public readonly int MaxDailyBonusIncrease;

		public readonly int NewMaximumStake;

		public readonly GameSettings GameSettings;

		/// <summary>
		/// Used for the tournament-unlock variant. It chains to the five-argument constructor and
		/// then sets the unlocked tournament type.
		/// </summary>
		public LevelUpWindowModel(int level, int hourlyBonusIncrease, int maxDailyBonusIncrease, int newMaximumStake, GameType tournamentTypeUnlocked, GameSettings gameSettings) : this(level, hourlyBonusIncrease, maxDailyBonusIncrease, newMaximumStake, gameSettings)
		{
			this.TournamentTypeUnlocked = tournamentTypeUnlocked;
		}

		/// <summary>
		/// Leaves TournamentTypeUnlocked at the default value of GameType.
		/// </summary>
		public LevelUpWindowModel(int level, int hourlyBonusIncrease, int maxDailyBonusIncrease, int newMaximumStake, GameSettings gameSettings)
		{
			this.Level = level;
			this.HourlyBonusIncrease = hourlyBonusIncrease;
			this.MaxDailyBonusIncrease = maxDailyBonusIncrease;
			this.NewMaximumStake = newMaximumStake;
			this.GameSettings = gameSettings;
		}
	}
}
