/*
 * Loads the user's friends from the "friends" field of the Graph response, builds a FacebookUser
 * for each entry and returns them sorted by FacebookUser.CompareTo.
 */
using Facebook.Unity;
using SyroLio.Net.Facebook.Domain;
using System;
using System.Collections.Generic;

namespace SyroLio.Net.Facebook.Commands
{
    public sealed class FacebookLoadAppFriendsCommand : FacebookLoadFriendsCommand
    {
        /// <summary>
        /// {0} fills both picture height and width and {1} the limit; the base class fills them
        /// from LoadFriendsCommandParams.
        /// </summary>
        private const string kAppFrendsApiRequest = "me/?fields=friends.fields(name,id,picture.fields(url).height({0}).width({0}).redirect(false)).limit({1})";

        public FacebookLoadAppFriendsCommand() : base(kAppFrendsApiRequest)
        {            
        }

        protected override List<FacebookUser> FormUserList(IGraphResult result)
        {
            List<FacebookUser> users = new List<FacebookUser>();

            object friendsObject, friendsListData;

            // If "friends" or its "data" key is absent, the loop is skipped and an empty list is
            // returned.
            if ((result.ResultDictionary as Dictionary<string, object>).TryGetValue("friends", out friendsObject) &&
                (friendsObject as Dictionary<string, object>).TryGetValue("data", out friendsListData))
            {
                List<object> friendList = (List<object>)friendsListData;
                for (int i = 0; i < friendList.Count; i++)
                {
                    // Each entry must carry id, name and picture.data.url, since the indexers
                    // throw KeyNotFoundException on a missing key.
                    var dictionary = (Dictionary<string, object>)friendList[i];
                    string userId = (string)dictionary["id"];
                    string userName = (string)dictionary["name"];

                    var picture = (Dictionary<string, object>)dictionary["picture"];
                    var pictureData = (Dictionary<string, object>)picture["data"];
                    string pictureUrl = (string)pictureData["url"];

                    users.Add(new FacebookUser(userName, userId, pictureUrl));
                }
            }

            users.Sort((u1, u2) => u1.CompareTo(u2));

            return users;
        }
    }
}
