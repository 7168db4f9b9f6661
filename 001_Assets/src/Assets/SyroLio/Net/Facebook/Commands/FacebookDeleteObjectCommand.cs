/*
 * Sends a Graph API DELETE for the object id passed as args[0], with no callback for the response.
 */
using Facebook.Unity;
using SyroLio.Core;

namespace SyroLio.Net.Facebook.Commands
{
    public sealed class FacebookDeleteObjectCommand : StateCommand
    {
        public FacebookDeleteObjectCommand()
        {
        }


        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            string objectID = args[0] as string;

            FB.API(objectID, HttpMethod.DELETE);
        }
    }
}
