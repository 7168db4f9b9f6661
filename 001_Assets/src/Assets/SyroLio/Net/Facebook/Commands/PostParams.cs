/*
 * Immutable text fields for FacebookPostCommand, which sends each of them as a form field of a
 * feed post.
 */
namespace SyroLio.Net.Facebook.Commands
{
    public sealed class PostParams
    {
        public readonly string UserMessage;
        public readonly string ContentUri;
        public readonly string PictureUri;
        public readonly string PostCaption;
        public readonly string PostMessage;
        public readonly string LinkCaption;


        public PostParams(string userMessage, string contentUri, string pictureUri, string postCaption, string postMessage, string linkCaption)
        {
            this.UserMessage = userMessage;
            this.ContentUri = contentUri;
            this.PictureUri = pictureUri;
            this.PostCaption = postCaption;
            this.PostMessage = postMessage;
            this.LinkCaption = linkCaption;
        }

        /// <summary>
        /// Without a user message, UserMessage is a single space, so the message field that
        /// FacebookPostCommand sends is not empty.
        /// </summary>
        public PostParams(string contentUri, string pictureUri, string postCaption, string postMessage, string linkCaption)
        {
            this.UserMessage = " ";
            this.ContentUri = contentUri;
            this.PictureUri = pictureUri;
            this.PostCaption = postCaption;
            this.PostMessage = postMessage;
            this.LinkCaption = linkCaption;
        }
    }
}
