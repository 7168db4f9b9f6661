/*
 * Base for Facebook SDK commands that makes sure the SDK is initialized, the user is logged in and
 * the needed permissions are granted before a subclass's ExecuteCommand runs. OnStart stores
 * args[0] as the typed parameters. TryToExecuteCommand then walks these checks, starting an init
 * or login command where needed and continuing from that command's responder. Subclasses set
 * CommandResult and call FinishCommand from ExecuteCommand or its callbacks.
 */
using SyroLio.Core;

namespace SyroLio.Net.Facebook.Commands
{
    public abstract class FacebookCommand<TInput, TResult> : StateCommand
    {
        private readonly ReadPermissions[] _requiredReadPermissions;
        private readonly PublishPermissions[] _requiredPublishPermissions;
        /// <summary>
        /// Chooses which permission array is checked; a command only ever checks one kind.
        /// </summary>
        private readonly bool _isReadPermissionCommand;


        protected FacebookCommand()
        {
        }

        protected FacebookCommand(params ReadPermissions[] readPermissions)
        {
            // An explicit null argument becomes an empty array.
            _requiredReadPermissions = readPermissions ?? new ReadPermissions[0];
            _isReadPermissionCommand = true;
        }

        protected FacebookCommand(params PublishPermissions[] publishPermissions)
        {
            _requiredPublishPermissions = publishPermissions ?? new PublishPermissions[0];
            _isReadPermissionCommand = false;
        }


        public TResult CommandResult { get; protected set; }

        protected TInput CommandParams { get; private set; }


        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // args must hold at least one element whose type fits TInput.
            CommandParams = (TInput)args[0];
            TryToExecuteCommand();            
        }

        private void TryToExecuteCommand()
        {
            if (!global::Facebook.Unity.FB.IsInitialized)
            {
                // After the init command responds, the whole check sequence runs again from the
                // top.
                MonoSingleton<FacebookController>.Instance.InitFacebook().AddResponder(new Responder<FacebookInitCommand>(command => TryToExecuteCommand()));
                return;
            }

            if (!global::Facebook.Unity.FB.IsLoggedIn)
            {
                // A logged-out user is not prompted to log in; the command just fails.
                FinishCommand(false);
                return;
            }

            if (!FacebookController.HasPermissions(_requiredReadPermissions) && _isReadPermissionCommand)
            {
                MonoSingleton<FacebookController>.Instance.Login(new LoginParams(_requiredReadPermissions)).AddResponder(new Responder<FacebookLoginCommand>(OnLoggedIn));
            }
            else if (!FacebookController.HasPermissions(_requiredPublishPermissions) && !_isReadPermissionCommand)
            {
                MonoSingleton<FacebookController>.Instance.Login(new LoginParams(_requiredPublishPermissions)).AddResponder(new Responder<FacebookLoginCommand>(OnLoggedIn));
            }
            else
            {
                ExecuteCommand();
            }
        }

        private void OnLoggedIn(FacebookLoginCommand command)
        {
            if (command.FinishedWithSuccess)
            {
                ExecuteCommand();
            }
            else
            {
                FinishCommand(false);
            }
        }


        protected abstract void ExecuteCommand();
    }
}
