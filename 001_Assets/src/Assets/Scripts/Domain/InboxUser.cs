/*
 * An inbox sender: the advanced user data plus an online flag.
 */
namespace PokerKO.Domain
{
	public sealed class InboxUser : AdvancedUser
	{
		public bool IsOnline;
	}
}
