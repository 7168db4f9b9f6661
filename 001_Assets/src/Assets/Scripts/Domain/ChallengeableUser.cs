/*
 * Adds non-app-friend, level and online flags to a user, and replaces the empty base Id with a new
 * GUID for each instance.
 */
using System;

namespace PokerKO.Domain
{
	public sealed class ChallengeableUser : BasicUser
	{
		public bool IsNonAppFriend;
		public int Level;
		public bool IsOnline;

		public ChallengeableUser() : base()
		{
			Id = Guid.NewGuid().ToString();
		}
	}
}
