/*
 * Logs the player into Facebook with the read and/or publish permissions in a LoginParams, and
 * exposes the logged-in user id as CommandResult. OnStart takes the params from args[0] and, if
 * needed, first initialises the SDK through FacebookController. The command then either finishes
 * at once when the token already holds every requested permission, or starts one SDK login. For
 * the combined type it can start two logins, whose callbacks share the two finished flags. Success
 * is reported only when the token ends up holding the requested permissions.
 */
using Facebook.Unity;
using SyroLio.Core;
using SyroLio.Net.Facebook;
using System.Linq;

namespace SyroLio.Net.Facebook.Commands
{
    public sealed class FacebookLoginCommand : StateCommand
    {
        /// <summary>
        /// Set in OnStart before any other method reads it.
        /// </summary>
        private LoginParams _commandParams;
        /// <summary>
        /// Progress for the combined flow, one flag per set: true once that set is already granted
        /// or its login callback has come back. The outcome is decided only after both are true.
        /// </summary>
        private bool _readPermissionsLoginFinished = false;
        private bool _publishPermissionsLoginFinished = false;

        public FacebookLoginCommand()
        {
        }

        public string CommandResult { get; private set; }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            // args[0] must be a LoginParams; any other type makes this cast throw
            // InvalidCastException.
            _commandParams = (LoginParams)args[0];
            TryToExecuteCommand();
        }

        private void TryToExecuteCommand()
        {
            // Logins need an initialised SDK, so when it isn't ready the work waits for the init
            // token's responder. InitFacebook hands back the running token if an init is already
            // in flight.
            if (!FB.IsInitialized)
            {
                MonoSingleton<FacebookController>.Instance.InitFacebook()
                    .AddResponder(new Responder<FacebookInitCommand>((c) => {
                        ExecuteCommand();
                    }));
            }
            else
            {
                ExecuteCommand();
            }
        }

        private void ExecuteCommand()
        {
            // Shortcut: if the token already has all requested permissions and the user is logged
            // in, no dialog is shown. With an empty permission list, HasPermissions only needs a
            // current token.
            if (FacebookController.HasPermissions(_commandParams.Permissions) && FB.IsLoggedIn)
            {
                CommandResult = AccessToken.CurrentAccessToken.UserId;
                FinishCommand(true);
                return;
            }

            switch (_commandParams.LoginPermissionsType)
            {
                case LoginPermissionsType.WithReadPermissions:
                    FB.LogInWithReadPermissions(_commandParams.ReadPermissions, (i) => { OnFBLoggedIn(i); });
                    break;
                case LoginPermissionsType.WithPublishPermissions:
                    FB.LogInWithPublishPermissions(_commandParams.PublishPermissions, (i) => { OnFBLoggedIn(i); });
                    break;
                case LoginPermissionsType.WithReadPublishPermissions:
                    // Only sets not yet granted get a login call. For example, with read granted
                    // and publish missing, only the publish login runs;
                    // _readPermissionsLoginFinished is already true, so that single callback
                    // decides the result.
                    _publishPermissionsLoginFinished = FacebookController.HasPermissions(_commandParams.PublishPermissions.ToArray());
                    _readPermissionsLoginFinished = FacebookController.HasPermissions(_commandParams.ReadPermissions.ToArray());
                    if (!_publishPermissionsLoginFinished)
                    {
                        FB.LogInWithPublishPermissions(_commandParams.PublishPermissions, (i) => { OnFBDoublePermissionsLoggedIn(i, false); });
                    }
                    if (!_readPermissionsLoginFinished)
                    {
                        FB.LogInWithReadPermissions(_commandParams.ReadPermissions, (i) => { OnFBDoublePermissionsLoggedIn(i, true); });
                    }
                    break;


            }


        }
        private void OnFBDoublePermissionsLoggedIn(ILoginResult result, bool isReadPermissions)
        {
            // If this callback already leaves every requested permission on the token, succeed
            // without waiting for the other login.
            if (FacebookController.HasPermissions(_commandParams.Permissions))
            {
                CommandResult = result.AccessToken.UserId;
                FinishCommand(true);
                return;
            }
            // This set's login is marked as returned before checking whether the other one has.
            if (isReadPermissions)
            {
                _readPermissionsLoginFinished = true;
            }
            else
            {
                _publishPermissionsLoginFinished = true;
            }

            if (isReadPermissions)
            {
                // This login counts only with no error, no cancel and its permissions granted, and
                // the result is settled only once the other set has also finished. Example: the
                // publish login returns first and sets its flag, then the read login comes back
                // with an error, so the command finishes with FinishCommand(false).
                bool readPermissionsLoginSucceed = string.IsNullOrEmpty(result.Error) && !result.Cancelled &&
                  FacebookController.HasPermissions(_commandParams.ReadPermissions.ToArray());
                if (_publishPermissionsLoginFinished)
                {
                    if (FacebookController.HasPermissions(_commandParams.PublishPermissions.ToArray()) && readPermissionsLoginSucceed)
                    {
                        CommandResult = result.AccessToken.UserId;
                        FinishCommand(true);
                    }
                    else
                    {
                        FinishCommand(false);
                    }
                }
            }
            else
            {
                // Mirror of the read branch, for the publish login.
                bool publishPermissionsLoginSucceed = string.IsNullOrEmpty(result.Error) && !result.Cancelled &&
                 FacebookController.HasPermissions(_commandParams.PublishPermissions.ToArray());
                if (_readPermissionsLoginFinished)
                {
                    if (FacebookController.HasPermissions(_commandParams.ReadPermissions.ToArray()) && publishPermissionsLoginSucceed)
                    {
                        CommandResult = result.AccessToken.UserId;
                        FinishCommand(true);
                    }
                    else
                    {
                        FinishCommand(false);
                    }
                }
            }

            // Runs for every callback that gets past the early return, including those that have
            // just called FinishCommand.
            UnityEngine.Debug.Log($"isReadPermissions={isReadPermissions}, error={result.Error}, cancelled={result.Cancelled}, _publishPermissionsLoginFinished={_publishPermissionsLoginFinished}, _readPermissionsLoginFinished={_readPermissionsLoginFinished}, hasReadPermissions={FacebookController.HasPermissions(_commandParams.ReadPermissions.ToArray())}, hasPublishPermissions={FacebookController.HasPermissions(_commandParams.PublishPermissions.ToArray())}, hasAllPermissions={FacebookController.HasPermissions(_commandParams.Permissions)}");
        }

        private void OnFBLoggedIn(ILoginResult result)
        {
            // A single-type login succeeds only with no error, no cancel and every requested
            // permission on the token; the user id is stored only on success.
            bool isSucceed = string.IsNullOrEmpty(result.Error) && !result.Cancelled && FacebookController.HasPermissions(_commandParams.Permissions);
            if (isSucceed)
            {
                CommandResult = result.AccessToken.UserId;
            }
            FinishCommand(isSucceed);
        }
    }
}
