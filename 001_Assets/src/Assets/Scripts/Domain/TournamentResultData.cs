/*
 * An immutable summary of a finished tournament: the updated profile, winner, victory flag,
 * opponents faced, game type, best hand type, and the experience, joker and chip rewards.
 */
using System.Collections.Generic;

namespace PokerKO.Domain
{
	public sealed class TournamentResultData : DomainObject
	{
		public readonly PlayerProfile UpdatedPlayerProfile;
		public readonly BasicUser WinnerUser;
		public readonly bool IsVictory;
		public readonly List<TournamentKnockoutUser> TournamentOpponentsList;
		public readonly GameType GameType;
		public readonly HandRankType HighestHandRankType;
		public readonly int KnockoutRoundIndex;
		public readonly int ExperienceReward;
        public readonly int JokerReward;
		public readonly int ChipsReward;

		public TournamentResultData(PlayerProfile updatedPlayerProfile, BasicUser winnerUser, bool isVictory, List<TournamentKnockoutUser> tournamentOpponentsList, GameType tournamentType, HandRankType highestHandRankType, int experienceReward, int jokerReward, int chipsReward)
		{
			UpdatedPlayerProfile = updatedPlayerProfile;
			WinnerUser = winnerUser;
			IsVictory = isVictory;
			TournamentOpponentsList = tournamentOpponentsList;
			// The round index is the number of opponents faced, so three knockout rounds give 3.
			// The list must not be null, since its Count is read here.
			KnockoutRoundIndex = tournamentOpponentsList.Count;
			GameType = tournamentType;
			HighestHandRankType = highestHandRankType;
			ExperienceReward = experienceReward;
            JokerReward = jokerReward;
			ChipsReward = chipsReward;
		}
	}
}
