/*
 * Fetches the user's pending app requests with sender, payload and id, and turns each one that
 * names a sender into an AppRequest. It uses the parameterless base constructor, so it passes no
 * permission list.
 */
using Facebook.Unity;
using SyroLio.Net.Facebook.Domain;
using System.Collections.Generic;

namespace SyroLio.Net.Facebook.Commands
{
    public sealed class FacebookLoadAppRequestsCommand : FacebookCommand<LoadAppRequetsParams, List<AppRequest>>
    {
        private const string kApiRequestFormat = "me/apprequests?fields=from,data,id";


        public FacebookLoadAppRequestsCommand()
        {
        }


        protected override void ExecuteCommand()
        {
            FB.API(kApiRequestFormat, HttpMethod.GET, OnRequestCompleted);
        }

        private void OnRequestCompleted(IGraphResult result)
        {
            // A response counts as success only when it has no error and was not cancelled;
            // CommandResult is set only then.
            bool success = string.IsNullOrEmpty(result.Error) && !result.Cancelled;
            if (success)
            {
                List<AppRequest> appRequests = new List<AppRequest>();

                object requestListData;
                // A missing top-level "data" key still finishes with success and an empty list.
                if ((result.ResultDictionary as Dictionary<string, object>).TryGetValue("data", out requestListData))
                {
                    List<object> requestList = (List<object>)requestListData;
                    for (int i = 0; i < requestList.Count; i++)
                    {
                        var dictionary = (Dictionary<string, object>)requestList[i];

                        // The request payload is optional and becomes null when absent.
                        string requestData = dictionary.ContainsKey("data") ? (string)dictionary["data"] : null;
                        string requestId = (string)dictionary["id"];

                        object fromObject;
                        // Requests without a "from" entry are dropped.
                        if (dictionary.TryGetValue("from", out fromObject))
                        {
                            var fromDictionary = (Dictionary<string, object>)fromObject;
                            string otherUserId = (string)fromDictionary["id"];

                            appRequests.Add(new AppRequest(requestData, requestId, otherUserId));
                        }
                    }
                }

                CommandResult = appRequests;
            }

            FinishCommand(success);
        }

    }

    /// <summary>
    /// Carries no data; it only fills the TInput slot that args[0] is cast to.
    /// </summary>
    public sealed class LoadAppRequetsParams
    {
    }
}
