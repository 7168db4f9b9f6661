/*
 * Loads one user's name and profile picture URL by id, after making sure the PublicProfile read
 * permission is granted, and builds a FacebookUser from them.
 */
using Facebook.Unity;
using SyroLio.Net.Facebook.Domain;
using System.Collections.Generic;

namespace SyroLio.Net.Facebook.Commands
{    
    public sealed class FacebookLoadUserCommand : FacebookCommand<FacebookLoadUserCommandParams, FacebookUser>
    {
        /// <summary>
        /// {0} is the user id and {1} the picture size, used for both height and width.
        /// </summary>
        private const string kApiRequestFormat = "{0}?fields=name,picture.height({1}).width({1}).redirect(false).fields(url)";


        public FacebookLoadUserCommand() : base(ReadPermissions.PublicProfile)
        {
        }


        protected override void ExecuteCommand()
        {
            // For UserID "me" and size 200 this gives
            // "me?fields=name,picture.height(200).width(200).redirect(false).fields(url)".
            FB.API(string.Format(kApiRequestFormat, CommandParams.UserID, CommandParams.ProfilePictureSize), HttpMethod.GET, OnRequestCompleted);
        }

        private void OnRequestCompleted(IGraphResult result)
        {
            bool success = string.IsNullOrEmpty(result.Error) && !result.Cancelled;
            if (success)
            {
                //parse user data
                Dictionary<string, object> resultDict = result.ResultDictionary as Dictionary<string, object>;

                string userName = (string)resultDict["name"];

                // The URL sits at picture.data.url; any missing level throws KeyNotFoundException.
                Dictionary<string, object> pictureData = (Dictionary<string, object>)resultDict["picture"];
                Dictionary<string, object> dataObject = (Dictionary<string, object>)pictureData["data"];
                string url = (string)dataObject["url"];

                // The id comes from the parameters, not from the response.
                CommandResult = new FacebookUser(userName, CommandParams.UserID, url);
            }

            FinishCommand(success);
        }
    }

    /// <summary>
    /// Also used by FacebookLoadFirstNameCommand, which reads only UserID.
    /// </summary>
    public sealed class FacebookLoadUserCommandParams
    {
        public readonly string UserID;
        public readonly int ProfilePictureSize;


        public FacebookLoadUserCommandParams(string userID, int profilePictureSize)
        {
            UserID = userID;
            ProfilePictureSize = profilePictureSize;
        }
    }
}
