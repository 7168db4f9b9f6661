/*
 * Holds the permission names and login type for FacebookLoginCommand. Enum values are turned into
 * strings with GetDescription, and the constructor used decides the LoginPermissionsType.
 */
using System.Collections.Generic;
using System.Linq;
namespace SyroLio.Net.Facebook.Commands
{
    public sealed class LoginParams
    {
        /// <summary>
        /// Field initializers run before every constructor, so a list that a constructor doesn't
        /// set stays empty rather than null.
        /// </summary>
        public readonly List<string> ReadPermissions = new List<string>();
        public readonly List<string> PublishPermissions = new List<string>();
        public readonly LoginPermissionsType LoginPermissionsType;

        public LoginParams()
        {
            ReadPermissions = new List<string>();
            LoginPermissionsType = LoginPermissionsType.WithReadPermissions;
        }

        public LoginParams(params ReadPermissions[] readPermissions)
        {
            // A null params array gives an empty list.
            ReadPermissions = readPermissions == null ? new List<string>() : readPermissions.Select(p => p.GetDescription()).ToList();
            LoginPermissionsType = LoginPermissionsType.WithReadPermissions;
        }

        public LoginParams(params PublishPermissions[] publishPermissions)
        {
            PublishPermissions = publishPermissions == null ? new List<string>() : publishPermissions.Select(p => p.GetDescription()).ToList();
            LoginPermissionsType = LoginPermissionsType.WithPublishPermissions;
        }

        public LoginParams(PublishPermissions[] publishPermissions, ReadPermissions[] readPermissions)
        {
            PublishPermissions = publishPermissions.Select(p => p.GetDescription()).ToList();
            ReadPermissions = readPermissions.Select(p => p.GetDescription()).ToList();
            LoginPermissionsType = LoginPermissionsType.WithReadPublishPermissions;
        }

        public string[] Permissions
        {
            // Read names come first, then publish names, in a new array on every get.
            // FacebookLoginCommand checks this full set to decide success.
            get { return ReadPermissions.Concat(PublishPermissions).ToArray(); }
        }
    }
}
