/*
 * An ExtendedUser with two gift flags, one per direction.
 */
namespace PokerKO.Domain
{
	public sealed class AppFriendUser : ExtendedUser
	{
		public bool CanReceiveGift;
		public bool CanSendGift;

		public AppFriendUser() : base()
		{
		}
	}
}
