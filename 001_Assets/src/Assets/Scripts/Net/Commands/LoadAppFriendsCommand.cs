/*
 * Loads one page of app friends. It takes the page's Facebook IDs from the locally stored app
 * friend list and asks the server for their game data. It then drops IDs the server does not know
 * from the local list and returns game users that carry the Facebook picture URLs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyroLio.Core;
using SyroLio.Net.Facebook.Domain;
using PokerKO.Domain;
using PokerKO.Net.Messages.LoadFriends;
using PokerKO.UI.Game;

namespace PokerKO.Net.Commands
{
	public sealed class LoadAppFriendsCommand : LoadItemsCommand<AppFriendUser>
	{
		private List<string> _querriedFriends;

		public LoadAppFriendsCommand() : base()
		{
		}

		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);

			_querriedFriends = new List<string>();

			// The range includes both ends and is clipped to the list. With StartIndex 0 and
			// PageSize 10 it asks for indexes 0 to 10, eleven IDs, or only 0 to 3 when four
			// friends are stored.
			for (int i = StartIndex; i <= StartIndex + PageSize; i++)
			{
				if ((i >= 0) && (i < AppModel.Instance.FacebookFriendList.AppFriendList.Count))
					_querriedFriends.Add(AppModel.Instance.FacebookFriendList.AppFriendList[i].FacebookID);
			}

			MonoSingleton<PokerApp>.Instance.Execute(OperationCode.LoadFriends, new LoadFriendsMessage(_querriedFriends.ToArray()))
				.AddResponder(new Responder<PokerRemoteCommand>(OnLoadSuccess, OnLoadFault));
		}

		private void OnLoadSuccess(PokerRemoteCommand obj)
		{
			var loadFriendsResponseMessage = obj.ResponseMessage as LoadFriendsResponseMessage;

			var friendList = new List<AppFriendUser>();

			var friends = loadFriendsResponseMessage.AppTransferableFriends;

			// Remove all users that don't exist in DB from the local model

			foreach (var item in loadFriendsResponseMessage.NonExistentUsers)
			{
				var facebookUser = AppModel.Instance.FacebookFriendList.AppFriendList.First(f => f.FacebookID == item);

				if (facebookUser != null)
					AppModel.Instance.FacebookFriendList.AppFriendList.Remove(facebookUser);
			}

			foreach (var loadedFriend in friends)
			{
				// The factory builds the user from server data, and the picture URL is then
				// replaced by the one from the matching stored Facebook entry when there is one.
				AppFriendUser user = GameFactory.CreateFriendUser(loadedFriend.Person, loadedFriend.CanReceiveGift, loadedFriend.CanSendGift);
				var loadedFriendData = AppModel.Instance.FacebookFriendList.AppFriendList.FirstOrDefault(f => f.FacebookID == loadedFriend.Person.Id);

				if (loadedFriendData != null)
					user.Avatar.PictureUrl = loadedFriendData.FacebookPictureUrl;

				friendList.Add(user);
			}
			
			// The total is the size of the stored list after pruning, not the number of friends
			// returned in this page.
			SetResult(AppModel.Instance.FacebookFriendList.AppFriendList.Count, friendList);
		}

		private void OnLoadFault(PokerRemoteCommand obj)
		{
			FinishCommand(false);
		}
	}
}
