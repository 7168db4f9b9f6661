/*
 * A user with an attached count of tournament wins.
 */
namespace PokerKO.Domain
{
	public sealed class TournamentTopUser : AdvancedUser
	{
		public int Wins;
		public TournamentTopUser() : base() { }
	}
}
