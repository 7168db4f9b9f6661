/*
 * A tournament opponent with the player's score and the opponent's score. IsUserVictory requires a
 * strictly higher user score, so a tie is not a victory.
 */
namespace PokerKO.Domain
{
	public sealed class TournamentKnockoutUser : AdvancedUser
	{
		public int UserScore;
		public int OpponentScore;

		public TournamentKnockoutUser () : base() {}

		public TournamentKnockoutUser (int userScore, int opponentScore)
		{
			UserScore = userScore;
			OpponentScore = opponentScore;
		}

		public bool IsUserVictory
		{
			get { return UserScore > OpponentScore; }
		}
	}
}
