// Stand-in for the Facebook SDK's Facebook.Unity.AccessToken: the signed-in user and the granted permissions.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public class AccessToken
    {
        public AccessToken(string userId, IEnumerable<string> permissions)
        {
            UserId = userId;
            Permissions = new List<string>(permissions);
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; private set; }

        public IEnumerable<string> Permissions { get; private set; }
    }
}
