/*
 * Opens the Facebook share-link dialog with the content Uri, title, message and picture from a
 * ShareParams. It finishes successfully only if the result has no error and wasn't cancelled; this
 * class never sets CommandResult.
 */
using Facebook.Unity;
using SyroLio.Core;
using SyroLio.Net.Facebook;

namespace SyroLio.Net.Facebook.Commands
{
    public sealed class FacebookShareCommand : FacebookCommand<ShareParams, string>
    {
        public FacebookShareCommand()
          :base(new [] { PublishPermissions.publish_actions })
        {
        }

        protected override void ExecuteCommand()
        {
            FB.ShareLink(CommandParams.ContentUri, CommandParams.Title, CommandParams.Message, CommandParams.PictureUri,
                         OnShared);
        }

        private void OnShared(IShareResult result)
        {
            FinishCommand(string.IsNullOrEmpty(result.Error) && !result.Cancelled);
        }
    }
}
