/*
 * Tracks which users are online and remembers the most recently added one until it has been read
 * once.
 */
using SyroLio.Core;
using System.Collections.Generic;

namespace PokerKO.Domain
{
	public sealed class OnlineList : Observable
	{
		private BasicUser _latestOnlineUser;
		private readonly List<BasicUser> _onlineList = new List<BasicUser>();

		public OnlineList() { }

		/// <summary>
		/// Returns the live list rather than a copy, and clears the pending latest user.
		/// </summary>
		public List<BasicUser> GetCompleteOnlineList()
		{
			_latestOnlineUser = null;
			return _onlineList;
		}

		public bool IsUserOnline(BasicUser user)
		{
			return _onlineList.Contains(user);
		}

		/// <summary>
		/// Returns the pending user only once; a second call returns false until another user is
		/// added.
		/// </summary>
		public bool GetLatestOnlineUser(out BasicUser latestOnlineUser)
		{
			if (_latestOnlineUser == null)
			{
				latestOnlineUser = null;
				return false;
			}

			latestOnlineUser = _latestOnlineUser;
			_latestOnlineUser = null;
			return true;
		}

		/// <summary>
		/// A user already present according to List.Contains is ignored and does not become the
		/// latest user.
		/// </summary>
		public void SetUserOnline(BasicUser user)
		{ 
			if (_onlineList.Contains(user)) 
				return;

			_onlineList.Add(user);
			_latestOnlineUser = user;
		}

		public void ClearOnlineList()
		{
			_latestOnlineUser = null;
			_onlineList.Clear();			
		}
	}
}
