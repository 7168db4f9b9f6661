/*
 * Immutable title, message, link Uri and picture Uri for FacebookShareCommand, which passes them
 * on to FB.ShareLink.
 */
using System;

namespace SyroLio.Net.Facebook.Commands
{
    public sealed class ShareParams
    {
        public readonly string Title;
        public readonly string Message;
        public readonly Uri ContentUri;
        public readonly Uri PictureUri;

        public ShareParams(string title, string message, Uri contentUri, Uri pictureUri)
        {
            this.Title = title;
            this.Message = message;
            this.ContentUri = contentUri;
            this.PictureUri = pictureUri;
        }
    }
}
