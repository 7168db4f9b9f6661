using System;
using System.ComponentModel;
using System.Linq;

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
            return Describe(permission);
        }

        public static string GetDescription(this PublishPermissions permission)
        {
            return Describe(permission);
        }

        private static string Describe(Enum value)
        {
            var description = value.GetType().GetFields()
                .Where(f => f.IsLiteral && Equals(f.GetValue(null), value))
                .SelectMany(f => f.GetCustomAttributes(typeof(DescriptionAttribute), false).Cast<DescriptionAttribute>())
                .FirstOrDefault();
            return description != null ? description.Description : value.ToString();
        }
    }
}
