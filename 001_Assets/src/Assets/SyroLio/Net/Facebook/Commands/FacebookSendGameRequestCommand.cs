/*
 * Sends a Facebook app request through FB.AppRequest, using the message, recipient ids, data and
 * title from a GameRequestParams.
 */
using Facebook.Unity;
using SyroLio.Core;
using SyroLio.Net.Facebook;

namespace SyroLio.Net.Facebook.Commands
{
    public sealed class FacebookSendGameRequestCommand : FacebookCommand<GameRequestParams, bool>
    {
        public FacebookSendGameRequestCommand()
        {
        }

        protected override void ExecuteCommand()
        {
            FB.AppRequest(CommandParams.Message,
                    CommandParams.IDArray,
                    null,
                    null,
                    null,
                    CommandParams.Data,
                    CommandParams.Title,
                    OnInvitationSent
              );
        }

        private void OnInvitationSent(IAppRequestResult result)
        {
            // CommandResult tells whether the request was actually sent, while the command fails
            // only on an error. So a cancelled dialog finishes successfully, with CommandResult
            // false.
            CommandResult = !result.Cancelled && string.IsNullOrEmpty(result.Error);
            FinishCommand(string.IsNullOrEmpty(result.Error));
        }
    }
}
