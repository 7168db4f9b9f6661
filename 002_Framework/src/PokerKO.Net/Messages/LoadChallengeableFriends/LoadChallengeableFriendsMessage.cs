/*
 * Request carrying friend ids and a filter string; reply carrying ChallengeableFriend records plus
 * a NonExistentUsers list of ids. Both reply arrays start empty, so a reader can loop over them
 * without a null check, while the request's fields stay null under the parameterless constructor.
 */
using PokerKO.Domain;

namespace PokerKO.Net.Messages.LoadChallengeableFriends
{
	public sealed class LoadChallengeableFriendsMessage : NetworkMessage
	{
		[Field (0x00)]
		public string[] FriendIds;

		[Field (0x01)]
		public string Filter;

		public LoadChallengeableFriendsMessage ()
		{
		}

		public LoadChallengeableFriendsMessage (string[] friendIds, string filter)
		{
			FriendIds = friendIds;
			Filter = filter;
		}
	}

	public sealed class LoadChallengeableFriendsResponseMessage : NetworkMessage
	{
		[Field (0x00)]
		public ChallengeableFriend[] ChallengeableFriends;

		[Field (0x01)]
		public string[] NonExistentUsers;

		public LoadChallengeableFriendsResponseMessage ()
		{
			ChallengeableFriends = new ChallengeableFriend[0];
			NonExistentUsers = new string[0];
		}
	}

	/// <summary>
	/// One friend entry: id, display name, avatar, online flag and level, each under its own Field
	/// number.
	/// </summary>
	public sealed class ChallengeableFriend : TransferObject
	{
		[Field (0x00)]
		public string ID;

		[Field (0x01)]
		public string Name;

		[Field (0x02)]
		public AvatarType AvatarType;

		[Field (0x03)]
		public bool IsOnline;

		[Field (0x04)]
		public int Level;

		public ChallengeableFriend ()
		{
		}
	}
}
