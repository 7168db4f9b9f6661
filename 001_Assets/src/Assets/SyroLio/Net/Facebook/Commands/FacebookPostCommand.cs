/*
 * Posts a story to the user's feed with a Graph API POST to me/feed built from a PostParams. It
 * finishes successfully only when the response has no error and wasn't cancelled. The constructor
 * hands publish_actions to the FacebookCommand base.
 */
using UnityEngine;
using Facebook.Unity;
using SyroLio.Core;

namespace SyroLio.Net.Facebook.Commands
{
    public sealed class FacebookPostCommand : FacebookCommand<PostParams, string>
    {
        public FacebookPostCommand()
          : base(new[] { PublishPermissions.publish_actions })
        {
        }

        protected override void ExecuteCommand()
        {
            WWWForm form = new WWWForm();
            // The form field names differ from the PostParams names: PostCaption is sent as name,
            // LinkCaption as caption and PostMessage as description.
            form.AddField("message", CommandParams.UserMessage);
            form.AddField("link", CommandParams.ContentUri);
            form.AddField("picture", CommandParams.PictureUri);
            form.AddField("name", CommandParams.PostCaption);
            form.AddField("caption", CommandParams.LinkCaption);
            form.AddField("description", CommandParams.PostMessage);
            FB.API("me/feed", HttpMethod.POST, OnPostSent, form);
        }

        private void OnPostSent(IGraphResult result)
        {
            FinishCommand(string.IsNullOrEmpty(result.Error) && !result.Cancelled);
        }
    }
}
