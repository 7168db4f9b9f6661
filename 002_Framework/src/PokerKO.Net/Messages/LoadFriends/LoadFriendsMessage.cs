/*
 * Request carrying friend ids, and reply listing TransferableFriend entries beside the ids under
 * NonExistentUsers; each entry pairs a Person with two gift flags. Both reply arrays start empty,
 * while the request's ids stay null unless passed in.
 */
using PokerKO.Domain;

namespace PokerKO.Net.Messages.LoadFriends
{
	public sealed class LoadFriendsMessage : NetworkMessage
	{
		// Facebook ids of the friends to look up
		[Field (0x00)]
		public string[] FriendIds;

		public LoadFriendsMessage ()
		{
		}

		public LoadFriendsMessage (string[] friendIds)
		{
			FriendIds = friendIds;
		}
	}

	public sealed class LoadFriendsResponseMessage : NetworkMessage
	{
		[Field (0x00)]
		public TransferableFriend[] AppTransferableFriends;

		// the asked ids that have no player
		[Field (0x01)]
		public string[] NonExistentUsers;

		public LoadFriendsResponseMessage ()
		{
			AppTransferableFriends = new TransferableFriend[0];
			NonExistentUsers = new string[0];
		}
	}

	public sealed class TransferableFriend : TransferObject
	{
		[Field (0x00)]
		public Person Person;

		/// <summary>
		/// CanReceiveGift and CanSendGift are separate flags, and both default to false.
		/// </summary>
		[Field (0x01)]
		public bool CanReceiveGift;

		[Field (0x02)]
		public bool CanSendGift;

		public TransferableFriend ()
		{
		}
	}
}
