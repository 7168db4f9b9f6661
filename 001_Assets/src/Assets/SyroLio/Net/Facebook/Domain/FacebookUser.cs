/*
 * Observable Facebook user record with a name, an id and a picture URL, ordered by user name.
 */
using System;

namespace SyroLio.Net.Facebook.Domain
{
    public sealed class FacebookUser : SyroLio.Core.Observable, IComparable
    {
        public readonly string UserName;
        public readonly string FacebookID;
        public readonly string FacebookPictureUrl;

        public FacebookUser(string userName, string facebookID, string facebookPictureUrl)
        {
            this.UserName = userName;
            this.FacebookID = facebookID;
            this.FacebookPictureUrl = facebookPictureUrl;
        }

        public int CompareTo(object obj)
        {
            // Any user compares greater than null, so nulls sort first. Otherwise the order is
            // string.CompareTo on UserName, which is culture-sensitive.
            if (obj == null)
            {
                return 1;
            }

            FacebookUser otherUser = obj as FacebookUser;

            return this.UserName.CompareTo(otherUser.UserName);
        }
    }
}
