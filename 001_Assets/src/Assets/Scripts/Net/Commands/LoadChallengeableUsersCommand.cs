/*
 * Loads one page of challengeable friends. It takes a slice of the shared app friend list, drops
 * IDs the caller has already used, and sends the rest with a name filter to the server. Users the
 * server reports as nonexistent are pruned from the shared list. The returned friends become
 * ChallengeableUser items. Besides the base class's start index and page size, args[2] must be the
 * filter string and args[3] a string array of used IDs.
 */
namespace PokerKO.Net.Commands
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using SyroLio.Core;
	using SyroLio.Net.Facebook.Domain;
	using PokerKO.Domain;
	using PokerKO.Net.Messages.LoadChallengeableFriends;

	public sealed class LoadChallengeableUsersCommand : LoadItemsCommand<ChallengeableUser>
	{
		#region Fields
		private List<string> _querriedFriends;
		private string _filterSubString;
		#endregion
		
		#region Constructors
		public LoadChallengeableUsersCommand()
		{
		}
		#endregion
		
		#region State handling
		protected override void OnStart(object[] args)
		{
			base.OnStart(args);
			_filterSubString = (string) args[2];
			string[] usedIDsArray = (string[]) args[3];
			
			_querriedFriends = new List<string> ();
			// The upper bound is inclusive, so StartIndex 10 and PageSize 5 visit indices 10 to
			// 15, six entries. The range check skips any index outside the list.
			for (int i=base.StartIndex; i<=base.StartIndex + base.PageSize; i++) {
				if (i >= 0 && i < AppModel.Instance.FacebookFriendList.AppFriendList.Count) {
					_querriedFriends.Add(AppModel.Instance.FacebookFriendList.AppFriendList[i].FacebookID);
				}
			}

			// Keeps a friend only if its ID matches none of the used IDs. With an empty used
			// array, All is true and nothing is removed.
			_querriedFriends = _querriedFriends.Where(fid => usedIDsArray.All(uid => uid != fid)).ToList();
		
			PokerApp.Instance
				.Execute(OperationCode.LoadChallengeableFriends, new LoadChallengeableFriendsMessage(_querriedFriends.ToArray(), _filterSubString))
					.AddResponder(new Responder<PokerRemoteCommand>(OnLoadSuccess, OnLoadFault));
		}
		#endregion
		
		private void OnLoadSuccess(PokerRemoteCommand obj)
		{
			var response = obj.ResponseMessage as LoadChallengeableFriendsResponseMessage;
			var items = new List<ChallengeableUser>();
			// This mutates the shared AppModel friend list, so later pages index into a shorter
			// list.
			foreach (var nonExistentUserFacebookID in response.NonExistentUsers) {
				var nonExistentUser = AppModel.Instance.FacebookFriendList.AppFriendList.FirstOrDefault(f => f.FacebookID == nonExistentUserFacebookID);
				if (nonExistentUser != null) {
					AppModel.Instance.FacebookFriendList.AppFriendList.Remove(nonExistentUser);
				}
			}
			
			var loadedFriends = response.ChallengeableFriends;
			foreach (var loadedFriend in loadedFriends)
			{
				var facebookUser = AppModel.Instance.FacebookFriendList.AppFriendList.FirstOrDefault(f => f.FacebookID == loadedFriend.ID);
				// The picture URL comes from the local friend entry and is null when no entry with
				// that ID remains.
				var item = new ChallengeableUser
				{
					Id = loadedFriend.ID,
					UserName = loadedFriend.Name,
					Avatar = new AvatarInfo(loadedFriend.AvatarType, facebookUser != null ? facebookUser.FacebookPictureUrl : null),
					IsNonAppFriend = false,
					IsOnline = loadedFriend.IsOnline,
					Level = loadedFriend.Level,
				};
				if (facebookUser != null) {
					item.Avatar.PictureUrl = facebookUser.FacebookPictureUrl;
				}
				items.Add(item);
			}
			
			// The total passed is this page's item count, not a server-wide count. Sorting
			// descending on the bool puts online users first.
			SetResult(items.Count, items.OrderByDescending(f => f.IsOnline).ToList());
		}
		
		/// <summary>
		/// On failure, Result is never set and the command finishes unsuccessfully.
		/// </summary>
		private void OnLoadFault(PokerRemoteCommand obj)
		{
			FinishCommand(false);
		}
	}
}
