/*
 * Keeps the app and non-app friend lists, each with its own loaded flag. Importing or removing
 * friends sets the matching flag, InitializeFriends only resets the flags, and ClearFriends only
 * empties the lists.
 */
using System.Collections.Generic;
using System.Linq;
using SyroLio.Core;
using SyroLio.Net.Facebook.Domain;

namespace PokerKO.Domain
{
	public sealed class FacebookFriendList : Observable
	{
		public bool NonAppFriendsLoaded;
		public bool AppFriendsLoaded;

		public List<FacebookUser> NonAppFriendList = new List<FacebookUser>();
		public List<FacebookUser> AppFriendList = new List<FacebookUser>();

		public FacebookFriendList() 
		{ 
		}
    

		public void InitializeFriends()
		{
			NonAppFriendsLoaded = false;
			AppFriendsLoaded = false;
		}

		public void ClearFriends()
		{
			AppFriendList.Clear();
			NonAppFriendList.Clear();
		}

		public void ImportAppFriends(IEnumerable<FacebookUser> users)
		{
			// Add whatever not already added, we don't want to overwrite existing objects
			foreach(var user in users)
			{
				// The check runs against the growing list, so a FacebookID repeated within the
				// same batch is added only once.
				if(AppFriendList.All(af => af.FacebookID != user.FacebookID))
					AppFriendList.Add(user);
			}
			
			AppFriendsLoaded = true;
		}

		/// <summary>
		/// Removes every entry matching each given FacebookID; IDs that are not in the list are
		/// ignored.
		/// </summary>
		public void RemoveAppFriends(IEnumerable<string> users)
		{
			foreach(var userId in users)
			{
				AppFriendList.RemoveAll(u => u.FacebookID == userId);
			}

			AppFriendsLoaded = true;
		}

		/// <summary>
		/// Non-app friends are replaced as a whole rather than merged.
		/// </summary>
		public void ImportNonAppFriends(IEnumerable<FacebookUser> users)
		{
			NonAppFriendList.Clear();
			NonAppFriendList.AddRange(users);
			NonAppFriendsLoaded = true;
		}
	}
}
