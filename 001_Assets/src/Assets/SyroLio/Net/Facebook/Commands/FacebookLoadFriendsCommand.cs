/*
 * Shared flow for friend-list commands: each subclass supplies a Graph request format and a
 * parser. This class requires the UserFriends read permission, fills in the format, sends the GET
 * and stores the parsed list.
 */
using Facebook.Unity;
using SyroLio.Net.Facebook.Domain;
using System.Collections.Generic;

namespace SyroLio.Net.Facebook.Commands
{
    public abstract class FacebookLoadFriendsCommand : FacebookCommand<LoadFriendsCommandParams, List<FacebookUser>>
    {
        private readonly string _requestFormat;


        protected FacebookLoadFriendsCommand(string requestFormat) : base(ReadPermissions.UserFriends)
        {
            this._requestFormat = requestFormat;
        }


        protected override void ExecuteCommand()
        {
            // With PictureSize 100 and MaxFriendsAmount 50, {0} becomes 100 and {1} becomes 50.
            FB.API(string.Format(_requestFormat, CommandParams.PictureSize, CommandParams.MaxFriendsAmount), HttpMethod.GET, OnFriendsRequestCompleted);
        }

        private void OnFriendsRequestCompleted(IGraphResult result)
        {
            // The parser runs only on success; otherwise CommandResult stays unset.
            bool success = string.IsNullOrEmpty(result.Error) && !result.Cancelled;
            if (success)
            {
                // Copies the parser's list into a new list before storing it.
                CommandResult = new List<FacebookUser>(FormUserList(result));
            }

            FinishCommand(success);
        }

        protected abstract List<FacebookUser> FormUserList(IGraphResult result);
    }

    public class LoadFriendsCommandParams
    {
        public readonly int PictureSize;
        public readonly int MaxFriendsAmount;


        public LoadFriendsCommandParams(int pictureSize, int maxFriendsAmount)
        {
            PictureSize = pictureSize;
            MaxFriendsAmount = maxFriendsAmount;
        }
    }
}
