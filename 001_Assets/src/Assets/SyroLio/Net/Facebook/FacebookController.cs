/*
 * Single entry point for Facebook work: each public method starts a StateCommand component on this
 * singleton's GameObject and returns an async token for its result. Parameters travel as the only
 * element of the command's args array. Init and login are coalesced: while one is running, further
 * calls get the same token. The stored token is cleared when the command reports back, so the next
 * call starts a fresh one. The static HasPermissions overloads read the current access token and
 * are used by the login command.
 */
using System;
using System.Linq;
using Facebook.Unity;
using SyroLio.Core;
using SyroLio.Net.Facebook.Commands;

namespace SyroLio.Net.Facebook
{
    public sealed class FacebookController : MonoSingleton<FacebookController>
    {
        /// <summary>
        /// The init and login tokens in flight; each is null when that command isn't running.
        /// </summary>
        private AsyncToken<FacebookLoginCommand> _facebookLoginCommandToken;
        private AsyncToken<FacebookInitCommand> _facebookInitCommandToken;

        public FacebookController ()
        {
        }

        public string UserID { get; private set; }

        /// <summary>
        /// False when there is no current access token. Otherwise true when the array is null or
        /// empty, or when every name is in the token's permissions.
        /// </summary>
        public static bool HasPermissions(params string[] permissions)
        {
            return AccessToken.CurrentAccessToken != null && (permissions == null || permissions.All(p => AccessToken.CurrentAccessToken.Permissions.Contains(p)));
        }

        /// <summary>
        /// Same check for enum values, compared by their GetDescription text.
        /// </summary>
        public static bool HasPermissions(params Commands.ReadPermissions[] permissions)
        {
            return AccessToken.CurrentAccessToken != null && (permissions == null || permissions.All(p => AccessToken.CurrentAccessToken.Permissions.Contains(p.GetDescription())));
        }

        public static bool HasPermissions(params Commands.PublishPermissions[] permissions)
        {
            return AccessToken.CurrentAccessToken != null && (permissions == null || permissions.All(p => AccessToken.CurrentAccessToken.Permissions.Contains(p.GetDescription())));
        }

        public AsyncToken<FacebookInitCommand> InitFacebook()
        {
            // Reuse a running init instead of starting a second one.
            if (_facebookInitCommandToken != null)
            {
                return _facebookInitCommandToken;
            }

            _facebookInitCommandToken = ExecuteCommand<FacebookInitCommand>(null);
            // The same handler is passed for both responder callbacks, so the stored token is
            // cleared however the init ends.
            _facebookInitCommandToken.AddResponder(new Responder<FacebookInitCommand>(OnInitFinished, OnInitFinished));
            return _facebookInitCommandToken;
        }

        public AsyncToken<FacebookLoginCommand> Login(LoginParams commandParams)
        {
            // A second Login call while one is running gets the first token, and its own
            // LoginParams are not used.
            if (_facebookLoginCommandToken != null)
            {
                return _facebookLoginCommandToken;
            }
            
            _facebookLoginCommandToken = ExecuteCommand<FacebookLoginCommand>(commandParams);
            _facebookLoginCommandToken.AddResponder(new Responder<FacebookLoginCommand>(OnLoginFinished, OnLoginFinished));
            return _facebookLoginCommandToken;
        }

        public AsyncToken<FacebookLoadEmailCommand> LoadEmail()
        {
            // Builds its own default params, so callers pass nothing.
            FacebookLoadEmailCommandParams commandParams = new FacebookLoadEmailCommandParams();
            return ExecuteCommand<FacebookLoadEmailCommand>(commandParams);
        }

        public AsyncToken<FacebookLoadAppFriendsCommand> LoadAppFriends(LoadFriendsCommandParams commandParams)
        {
            return ExecuteCommand<FacebookLoadAppFriendsCommand>(commandParams);
        }

        public AsyncToken<FacebookLoadNonAppFriendsCommand> LoadNonAppFriends(LoadFriendsCommandParams commandParams)
        {
            return ExecuteCommand<FacebookLoadNonAppFriendsCommand>(commandParams);
        }

        public AsyncToken<FacebookLoadFirstNameCommand> LoadFirstName(FacebookLoadUserCommandParams commandParams)
        {
            return ExecuteCommand<FacebookLoadFirstNameCommand>(commandParams);
        }


        public AsyncToken<FacebookLoadAppRequestsCommand> LoadAppRequests()
        {
            return ExecuteCommand<FacebookLoadAppRequestsCommand>(new LoadAppRequetsParams());
        }

        public AsyncToken<FacebookLoadUserCommand> LoadUser(FacebookLoadUserCommandParams commandParams)
        {
            return ExecuteCommand<FacebookLoadUserCommand>(commandParams);
        }

        public AsyncToken<FacebookSendGameRequestCommand> SendGameRequest(GameRequestParams commandParams)
        {
            return ExecuteCommand<FacebookSendGameRequestCommand>(commandParams);
        }

        public AsyncToken<FacebookDeleteObjectCommand> DeleteObject(string objectId)
        {
            return ExecuteCommand<FacebookDeleteObjectCommand>(objectId);
        }

        public AsyncToken<FacebookShareCommand> Share(ShareParams commandParams)
        {
            return ExecuteCommand<FacebookShareCommand>(commandParams);
        }

        public AsyncToken<FacebookPostCommand> Post(PostParams commandParams)
        {
            return ExecuteCommand<FacebookPostCommand>(commandParams);
        }

        public string FormProfilePicturePath(string userID, int height, int width)
        {
            // Example: userID 42, height 100 and width 50 put 42 in the path and
            // height=100&width=50 in the query. Height comes before width in the parameters.
            return string.Format("http://graph.facebook.com/{0}/picture?type=square&height={1}&width={2}", userID, height, width);
        }
 
        private void OnInitFinished(FacebookInitCommand obj)
        {
            _facebookInitCommandToken = null;
        }

        private void OnLoginFinished(FacebookLoginCommand obj)
        {
            _facebookLoginCommandToken = null;
        }

        private AsyncToken<T> ExecuteCommand<T>(object commandParams) where T : StateCommand, new()
        {
            // The params object is wrapped in a one-element array, which each command reads as
            // args[0] in OnStart. The adapter exposes the StateCommand as a token typed to the
            // concrete command.
            var command = MonoCommand.ExecuteOn<T>(gameObject, new[] { commandParams });
            return new AsyncTokenAdapter<StateCommand, T>(command);
        }
    }
}
