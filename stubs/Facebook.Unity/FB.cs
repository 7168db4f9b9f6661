// Stand-in for the Facebook SDK's Facebook.Unity.FB: init, login, Graph calls, app requests and sharing against
// FacebookStandIn's in-memory data. Callbacks come on the next frame, as the SDK's do; nothing leaves the machine.
// As the SDK caches its token, the session is kept in the app's data folder: Init restores it, LogOut forgets it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        private const string kSessionFileName = "FacebookSession.txt";

        private static readonly List<Action> _pending = new List<Action>();
        private static bool _subscribed;
        private static GameObject _worldMarker;

        private static bool _isInitialized;

        public static bool IsInitialized
        {
            get
            {
                CheckWorld();
                return _isInitialized;
            }
        }

        public static bool IsLoggedIn
        {
            get
            {
                CheckWorld();
                return AccessToken.CurrentAccessToken != null;
            }
        }

        public static void Init(Action onInitComplete)
        {
            Dispatch(() =>
            {
                _isInitialized = true;
                AccessToken.CurrentAccessToken = AccessToken.CurrentAccessToken ?? LoadSession();
                if (onInitComplete != null)
                {
                    onInitComplete();
                }
            });
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        /// <summary>
        /// This takes the same path as read login. Publish permissions are granted at once with no
        /// dialog, like any others.
        /// </summary>
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        public static void LogOut()
        {
            CheckWorld();
            AccessToken.CurrentAccessToken = null;
            File.Delete(SessionPath);
        }

        // A post's form (its message, picture...) is not kept: the answer is the new post's id.
        public static void API(string query, HttpMethod method, Action<IGraphResult> callback = null, WWWForm formData = null)
        {
            var result = IsInitialized ? FacebookStandIn.Graph(query, method) : NotInitialized();
            Console.WriteLine("[Facebook] {0} {1}: {2}", method, query, result.Error ?? "ok");
            Dispatch(() =>
            {
                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
            int? maxRecipients, string data, string title, Action<IAppRequestResult> callback)
        {
            Result result;
            var token = AccessToken.CurrentAccessToken;
            var recipients = (to ?? Enumerable.Empty<string>()).Where(id => id != null && FacebookStandIn.Friends.Any(f => f.Id == id)).Distinct().ToList();
            if (!IsInitialized)
            {
                result = NotInitialized();
            }
            else if (token == null)
            {
                result = FacebookStandIn.Error("An active access token must be used to send app requests.");
            }
            else if (recipients.Count == 0)
            {
                // With nobody to send to, the SDK shows a friend picker; nobody picks here, so the dialog is cancelled.
                result = new Result { Cancelled = true };
            }
            else
            {
                var request = FacebookStandIn.AddAppRequest(token.UserId, recipients, data ?? string.Empty);
                result = new Result();
                Console.WriteLine("[Facebook] app request {0} to {1}", request.Id, string.Join(",", recipients));
            }

            Dispatch(() =>
            {
                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, Action<IShareResult> callback)
        {
            Result result;
            if (!IsInitialized)
            {
                result = NotInitialized();
            }
            else
            {
                result = new Result();
                Console.WriteLine("[Facebook] shared {0}", contentURL);
            }

            Dispatch(() =>
            {
                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        internal static void ResetState()
        {
            _isInitialized = false;
            AccessToken.CurrentAccessToken = null;
            _pending.Clear();
        }

        // As the SDK's own game object: when the engine's world is reset it goes, and so does the session (token, init, callbacks).
        private static void CheckWorld()
        {
            if (_worldMarker != null)
            {
                return;
            }

            if (!ReferenceEquals(_worldMarker, null))
            {
                ResetState();
            }

            _worldMarker = new GameObject("UnityFacebookSDKPlugin");
            _worldMarker.SetActive(false);
            UnityEngine.Object.DontDestroyOnLoad(_worldMarker);
        }

        // The stand-in user signs in at once and grants what is asked, keeping what was granted before.
        private static void LogIn(IEnumerable<string> permissions, Action<ILoginResult> callback)
        {
            Result result;
            if (!IsInitialized)
            {
                result = NotInitialized();
            }
            else
            {
                var granted = new List<string>();
                if (AccessToken.CurrentAccessToken != null)
                {
                    granted.AddRange(AccessToken.CurrentAccessToken.Permissions);
                }

                granted.AddRange(permissions ?? Enumerable.Empty<string>());
                var token = new AccessToken(FacebookStandIn.Me.Id, granted.Distinct());
                AccessToken.CurrentAccessToken = token;
                File.WriteAllLines(SessionPath, new[] { token.UserId, string.Join(",", token.Permissions) });
                result = new Result { AccessToken = token };
                Console.WriteLine("[Facebook] logged in {0} with {1}", token.UserId, string.Join(",", token.Permissions));
            }

            Dispatch(() =>
            {
                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        private static string SessionPath
        {
            get { return Path.Combine(Application.persistentDataPath, kSessionFileName); }
        }

        // the session the last login kept: the user's id, then the granted permissions
        private static AccessToken LoadSession()
        {
            if (!File.Exists(SessionPath))
            {
                return null;
            }

            var lines = File.ReadAllLines(SessionPath);
            return new AccessToken(lines[0], lines[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Before Init, every call answers through its callback with this error. The SDK instead
        /// throws when called before FB.Init.
        /// </summary>
        private static Result NotInitialized()
        {
            return FacebookStandIn.Error("FB.Init() has not been called.");
        }

        private static void Dispatch(Action action)
        {
            CheckWorld();
            if (!_subscribed)
            {
                _subscribed = true;
                Player.Updated += RunPending;
            }

            _pending.Add(action);
        }

        private static void RunPending()
        {
            CheckWorld();
            var actions = _pending.ToArray();
            _pending.Clear();
            foreach (var action in actions)
            {
                action();
            }
        }
    }
}
