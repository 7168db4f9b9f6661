using System.ComponentModel;
using PokerKO;

namespace SyroLio.Net.Facebook.Commands
{
    public enum LoginPermissionsType
    {
        WithReadPermissions,
        WithPublishPermissions,
        WithReadPublishPermissions
    }

    // Facebook read permissions; GetDescription() gives the name Facebook knows.
    public enum ReadPermissions
    {
        [Description("public_profile")] PublicProfile,
        [Description("user_friends")] UserFriends,
        [Description("email")] Email
    }

    // Facebook publish permissions: posting stories and every publish the game does need publish_actions.
    public enum PublishPermissions
    {
        [Description("publish_actions")] PublishActions,
        publish_actions = PublishActions,
        PostStories = PublishActions,
        all = PublishActions
    }

    public static class PermissionsExtensions
    {
        public static string GetDescription(this ReadPermissions permission)
        {
            return EnumUtils.GetDescription(permission);
        }

        public static string GetDescription(this PublishPermissions permission)
        {
            return EnumUtils.GetDescription(permission);
        }
    }
}
