/*
 * Wraps FB.Init as a command that finishes with success once the SDK calls its init-complete
 * handler.
 */
using Facebook.Unity;
using SyroLio.Core;

namespace SyroLio.Net.Facebook.Commands
{
    public sealed class FacebookInitCommand : StateCommand
    {
        public FacebookInitCommand()
        {
        }


        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            FB.Init(OnInitComplete);
        }

        private void OnInitComplete()
        {
            FinishCommand(true);
        }       
    }
}
