// Stand-in for Facebook's servers: the signed-in user, a small friend list (some play the game, some don't) and app
// requests, all held in memory. Answers Graph paths ("me?fields=…", "me/apprequests", "{id}?fields=…") from that data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Facebook.Unity
{
    public static class FacebookStandIn
    {
        private const int kDefaultLimit = 25;
        private const int kDefaultPictureSize = 50;

        private static int _nextObjectId;

        public static User Me { get; private set; }

        public static List<User> Friends { get; private set; }

        public static List<AppRequest> AppRequests { get; private set; }

        static FacebookStandIn()
        {
            ResetData();
        }

        // Back to the first state: signed out, the stand-in user and friends, one pending request.
        public static void Reset()
        {
            ResetData();
            FB.ResetState();
        }

        private static void ResetData()
        {
            _nextObjectId = 1000;
            Me = new User("100000000000001", "Alex Morgan", "alex.morgan@example.com", true);
            Friends = new List<User>
            {
                new User("100000000000002", "Blake Carter", "blake.carter@example.com", true),
                new User("100000000000003", "Casey Dunn", "casey.dunn@example.com", true),
                new User("100000000000004", "Drew Ellis", "drew.ellis@example.com", true),
                new User("100000000000005", "Emery Flynn", "emery.flynn@example.com", false),
                new User("100000000000006", "Finley Grant", "finley.grant@example.com", false),
                new User("100000000000007", "Harper Hayes", "harper.hayes@example.com", false)
            };
            AppRequests = new List<AppRequest>();
            AddAppRequest(Friends[0].Id, new[] { Me.Id }, string.Empty);
        }

        public static User FindUser(string id)
        {
            return id == Me.Id ? Me : Friends.FirstOrDefault(f => f.Id == id);
        }

        internal static string NextId()
        {
            return (++_nextObjectId).ToString(CultureInfo.InvariantCulture);
        }

        internal static AppRequest AddAppRequest(string fromId, IEnumerable<string> toIds, string data)
        {
            var request = new AppRequest(NextId(), fromId, toIds.ToList(), data);
            AppRequests.Add(request);
            return request;
        }

        #region Graph

        internal static Result Graph(string query, HttpMethod method)
        {
            var token = AccessToken.CurrentAccessToken;
            if (token == null)
            {
                return Error("An active access token must be used to query information about the current user.");
            }

            var queryIndex = query.IndexOf('?');
            var path = (queryIndex < 0 ? query : query.Substring(0, queryIndex)).Trim('/');
            var parameters = ParseQuery(queryIndex < 0 ? string.Empty : query.Substring(queryIndex + 1));
            var segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (segments.Length == 0 || segments.Length > 2)
            {
                return Error("Unknown path components: /" + path);
            }

            // A version prefix such as "v2.5/me" is not understood, and its first segment is taken
            // as a node id. The Graph API strips the version.
            var nodeId = segments[0] == "me" ? token.UserId : segments[0];
            var edge = segments.Length == 2 ? segments[1] : null;
            string fieldsText;
            // Only "fields" is read from the query string. Other parameters, such as a top-level
            // limit, are ignored, where the Graph API honours them.
            parameters.TryGetValue("fields", out fieldsText);
            // With no fields asked for, a user node holds only its id and a request node holds
            // nothing. The Graph API returns default fields, such as a user's name.
            var fields = ParseFields(fieldsText ?? string.Empty);

            switch (method)
            {
                case HttpMethod.DELETE:
                    return edge == null ? Delete(nodeId) : Error("Unsupported delete request.");
                case HttpMethod.POST:
                    return edge == null ? Error("Unsupported post request.") : Publish(nodeId, edge, token);
            }

            var user = FindUser(nodeId);
            if (user == null)
            {
                return Error(string.Format("Unsupported get request. Object with ID '{0}' does not exist.", nodeId));
            }

            try
            {
                if (edge == null)
                {
                    return Success(UserNode(user, fields, token));
                }

                return Success(EdgeNode(user, edge, fields, kDefaultLimit, token));
            }
            catch (ArgumentException e)
            {
                return Error(e.Message);
            }
        }

        private static Result Delete(string objectId)
        {
            // An app request is deleted by its id or by "{requestId}_{recipientId}", as Facebook names each delivery.
            var parts = objectId.Split('_');
            var request = AppRequests.FirstOrDefault(r => r.Id == parts[0]);
            if (request == null || (parts.Length > 1 && !request.To.Contains(parts[1])))
            {
                return Error(string.Format("Unsupported delete request. Object with ID '{0}' does not exist.", objectId));
            }

            if (parts.Length > 1 && request.To.Count > 1)
            {
                request.To.Remove(parts[1]);
            }
            else
            {
                AppRequests.Remove(request);
            }

            return Success(new Dictionary<string, object> { { "success", true } });
        }

        private static Result Publish(string nodeId, string edge, AccessToken token)
        {
            if (nodeId != token.UserId || (edge != "feed" && edge != "photos"))
            {
                return Error(string.Format("Unsupported post request: {0}/{1}", nodeId, edge));
            }

            if (!token.Permissions.Contains("publish_actions"))
            {
                return Error("(#200) The user hasn't authorized the application to perform this action");
            }

            return Success(new Dictionary<string, object> { { "id", token.UserId + "_" + NextId() } });
        }

        private static Dictionary<string, object> UserNode(User user, List<Field> fields, AccessToken token)
        {
            var node = new Dictionary<string, object>();
            foreach (var field in fields)
            {
                switch (field.Name)
                {
                    case "id":
                        break;
                    case "name":
                        node["name"] = user.Name;
                        break;
                    case "first_name":
                        node["first_name"] = user.FirstName;
                        break;
                    case "email":
                        // Facebook leaves the email out unless the user granted it.
                        if (user == Me && token.Permissions.Contains("email"))
                        {
                            node["email"] = user.Email;
                        }
                        break;
                    case "picture":
                        node["picture"] = PictureNode(user, field);
                        break;
                    case "friends":
                    case "invitable_friends":
                        node[field.Name] = EdgeNode(user, field.Name, field.Fields, field.Limit ?? kDefaultLimit, token);
                        break;
                    default:
                        throw new ArgumentException(string.Format("(#100) Tried accessing nonexisting field ({0}) on node type (User)", field.Name));
                }
            }

            node["id"] = user.Id;
            return node;
        }

        private static Dictionary<string, object> EdgeNode(User user, string edge, List<Field> fields, int limit, AccessToken token)
        {
            if (user != Me)
            {
                throw new ArgumentException(string.Format("(#100) Cannot read the {0} of another user", edge));
            }

            IEnumerable<object> items;
            switch (edge)
            {
                case "friends":
                    // Only friends who use the app, and only with the user_friends permission.
                    items = token.Permissions.Contains("user_friends")
                        ? Friends.Where(f => f.PlaysGame).Select(f => (object)UserNode(f, fields, token))
                        : Enumerable.Empty<object>();
                    break;
                // The Graph API lists invitable friends under opaque invite tokens. Here each
                // entry carries the friend's real user id.
                case "invitable_friends":
                    items = token.Permissions.Contains("user_friends")
                        ? Friends.Where(f => !f.PlaysGame).Select(f => (object)UserNode(f, fields, token))
                        : Enumerable.Empty<object>();
                    break;
                case "apprequests":
                    items = AppRequests.Where(r => r.To.Contains(user.Id)).Select(r => (object)RequestNode(r, fields, user.Id));
                    break;
                default:
                    throw new ArgumentException(string.Format("(#100) Unknown edge ({0}) on node type (User)", edge));
            }

            // Only data is returned, with no paging cursors and no summary, so items past the
            // limit can't be fetched. The Graph API adds paging to edge results.
            return new Dictionary<string, object> { { "data", items.Take(limit).ToList() } };
        }

        private static Dictionary<string, object> RequestNode(AppRequest request, List<Field> fields, string recipientId)
        {
            var node = new Dictionary<string, object>();
            foreach (var field in fields)
            {
                switch (field.Name)
                {
                    case "id":
                        node["id"] = request.Id + "_" + recipientId;
                        break;
                    case "from":
                        var from = FindUser(request.FromId);
                        node["from"] = new Dictionary<string, object> { { "id", from.Id }, { "name", from.Name } };
                        break;
                    case "data":
                        node["data"] = request.Data;
                        break;
                    default:
                        throw new ArgumentException(string.Format("(#100) Tried accessing nonexisting field ({0}) on node type (AppRequest)", field.Name));
                }
            }

            return node;
        }

        private static Dictionary<string, object> PictureNode(User user, Field field)
        {
            var height = field.IntModifier("height") ?? field.IntModifier("width") ?? kDefaultPictureSize;
            var width = field.IntModifier("width") ?? height;
            var url = string.Format(CultureInfo.InvariantCulture, "https://graph.facebook.com/{0}/picture?width={1}&height={2}", user.Id, width, height);
            // Only url is given here. The Graph API's picture data also carries is_silhouette.
            return new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", url } } } };
        }

        private static Result Success(Dictionary<string, object> resultDictionary)
        {
            return new Result { ResultDictionary = resultDictionary };
        }

        internal static Result Error(string message)
        {
            // Errors carry only a message and a type, without the numeric code that the Graph API
            // adds.
            return new Result
            {
                Error = message,
                ResultDictionary = new Dictionary<string, object>
                {
                    { "error", new Dictionary<string, object> { { "message", message }, { "type", "OAuthException" } } }
                }
            };
        }

        #endregion

        #region Parsing

        private static Dictionary<string, string> ParseQuery(string query)
        {
            var result = new Dictionary<string, string>();
            foreach (var pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var index = pair.IndexOf('=');
                var key = Uri.UnescapeDataString(index < 0 ? pair : pair.Substring(0, index));
                result[key] = index < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(index + 1));
            }

            return result;
        }

        // Graph field syntax: "name,picture.fields(url).height(100),friends.fields(id,name).limit(10)".
        private static List<Field> ParseFields(string text)
        {
            return SplitTopLevel(text, ',').Where(s => s.Length > 0).Select(ParseField).ToList();
        }

        private static Field ParseField(string text)
        {
            var parts = SplitTopLevel(text, '.');
            var field = new Field(parts[0]);
            foreach (var modifier in parts.Skip(1))
            {
                var open = modifier.IndexOf('(');
                if (open < 0 || !modifier.EndsWith(")", StringComparison.Ordinal))
                {
                    throw new ArgumentException("Syntax error in field modifier: " + modifier);
                }

                var name = modifier.Substring(0, open);
                var argument = modifier.Substring(open + 1, modifier.Length - open - 2);
                if (name == "fields")
                {
                    field.Fields.AddRange(ParseFields(argument));
                }
                else
                {
                    field.Modifiers[name] = argument;
                }
            }

            return field;
        }

        private static List<string> SplitTopLevel(string text, char separator)
        {
            var parts = new List<string>();
            var depth = 0;
            var start = 0;
            for (var i = 0; i < text.Length; i++)
            {
                if (text[i] == '(')
                {
                    depth++;
                }
                else if (text[i] == ')')
                {
                    depth--;
                }
                else if (text[i] == separator && depth == 0)
                {
                    parts.Add(text.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }

            parts.Add(text.Substring(start).Trim());
            return parts;
        }

        private sealed class Field
        {
            public Field(string name)
            {
                Name = name;
                Fields = new List<Field>();
                Modifiers = new Dictionary<string, string>();
            }

            public string Name { get; private set; }

            public List<Field> Fields { get; private set; }

            public Dictionary<string, string> Modifiers { get; private set; }

            public int? Limit
            {
                get { return IntModifier("limit"); }
            }

            public int? IntModifier(string name)
            {
                string value;
                return Modifiers.TryGetValue(name, out value) ? int.Parse(value, CultureInfo.InvariantCulture) : (int?)null;
            }
        }

        #endregion

        public sealed class User
        {
            public User(string id, string name, string email, bool playsGame)
            {
                Id = id;
                Name = name;
                FirstName = name.Split(' ')[0];
                Email = email;
                PlaysGame = playsGame;
            }

            public string Id { get; private set; }

            public string Name { get; private set; }

            public string FirstName { get; private set; }

            public string Email { get; private set; }

            public bool PlaysGame { get; private set; }
        }

        public sealed class AppRequest
        {
            public AppRequest(string id, string fromId, List<string> to, string data)
            {
                Id = id;
                FromId = fromId;
                To = to;
                Data = data;
            }

            public string Id { get; private set; }

            public string FromId { get; private set; }

            public List<string> To { get; private set; }

            public string Data { get; private set; }
        }
    }
}
