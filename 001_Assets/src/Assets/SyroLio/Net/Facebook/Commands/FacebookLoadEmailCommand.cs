/*
 * Reads the logged-in user's email address, first making sure the PublicProfile and Email read
 * permissions are granted.
 */
using Facebook.Unity;
using SyroLio.Net.Facebook.Domain;
using System.Collections.Generic;

namespace SyroLio.Net.Facebook.Commands
{
    public class FacebookLoadEmailCommand : FacebookCommand<FacebookLoadEmailCommandParams, string>
    {
        private const string kApiRequest = "me?fields=email";

        public FacebookLoadEmailCommand() : base(ReadPermissions.PublicProfile, ReadPermissions.Email)
        {
        }


        protected override void ExecuteCommand()
        {
            FB.API(kApiRequest, HttpMethod.GET, OnRequestCompleted);
        }

        private void OnRequestCompleted(IGraphResult result)
        {
            bool success = string.IsNullOrEmpty(result.Error) && !result.Cancelled;
            if (success)
            {
                //parse user data
                Dictionary<string, object> resultDict = result.ResultDictionary as Dictionary<string, object>;

                // A successful request whose response lacks an "email" key still finishes with
                // failure and leaves CommandResult unset.
                if (resultDict.ContainsKey("email"))
                {
                    CommandResult = (string)resultDict["email"];
                    // success is always true here, since this branch only runs after the success
                    // check.
                    FinishCommand(success);
                }
                else
                {
                    FinishCommand(false);
                }
            }
            else
            {
                // Graph errors and cancellations also end in failure.
                FinishCommand(false);
            }
        }
    }

    /// <summary>
    /// Empty marker type that fills the TInput slot.
    /// </summary>
    public sealed class FacebookLoadEmailCommandParams
    {
    }
}
