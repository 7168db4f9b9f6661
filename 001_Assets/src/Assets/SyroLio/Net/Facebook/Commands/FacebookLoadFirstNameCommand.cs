/*
 * Loads a user's first name by id. It reuses FacebookLoadUserCommandParams, reading only UserID
 * and ignoring ProfilePictureSize.
 */
using Facebook.Unity;
using System.Collections.Generic;

namespace SyroLio.Net.Facebook.Commands
{
    public sealed class FacebookLoadFirstNameCommand : FacebookCommand<FacebookLoadUserCommandParams, string>
    {
        private const string kApiRequest = "{0}?fields=first_name";
        
        public FacebookLoadFirstNameCommand() : base(ReadPermissions.PublicProfile)
        {
        }

        
        protected override void ExecuteCommand()
        {
            // For UserID "me" the request is "me?fields=first_name".
            FB.API(string.Format(kApiRequest, CommandParams.UserID), HttpMethod.GET, OnRequestCompleted);
        }

        private void OnRequestCompleted(IGraphResult result)
        {
            bool success = string.IsNullOrEmpty(result.Error) && !result.Cancelled;
            if (success)
            {
                Dictionary<string, object> resultDict = result.ResultDictionary as Dictionary<string, object>;
                // The response must contain "first_name"; the indexer throws KeyNotFoundException
                // otherwise.
                CommandResult = (string)resultDict["first_name"];
            }

            FinishCommand(success);
        }


        /// <summary>
        /// Immutable holder for a user id, set once in the constructor; the command itself takes
        /// FacebookLoadUserCommandParams.
        /// </summary>
        public sealed class FacebookLoadUserNameCommandParams
        {
            public readonly string UserID;


            public FacebookLoadUserNameCommandParams(string userID)
            {
                UserID = userID;
            }
        }
    }
}
