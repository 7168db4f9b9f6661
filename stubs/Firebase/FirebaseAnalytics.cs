// Stand-in for Firebase.Analytics.FirebaseAnalytics: records events, user id and user properties in memory and prints a line for each.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        private static readonly List<LoggedEvent> _loggedEvents = new List<LoggedEvent>();
        private static readonly Dictionary<string, string> _userProperties = new Dictionary<string, string>();

        public static IList<LoggedEvent> LoggedEvents
        {
            get { return _loggedEvents; }
        }

        public static IDictionary<string, string> UserProperties
        {
            get { return _userProperties; }
        }

        public static string UserId { get; private set; }

        public static void LogEvent(string name)
        {
            LogEvent(name, new Parameter[0]);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, string parameterName, long parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, string parameterName, double parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            var loggedEvent = new LoggedEvent(name, parameters ?? new Parameter[0]);
            _loggedEvents.Add(loggedEvent);
            Console.WriteLine("[Firebase] event {0}", loggedEvent);
        }

        public static void SetUserId(string userId)
        {
            UserId = userId;
            Console.WriteLine("[Firebase] user id {0}", userId);
        }

        public static void SetUserProperty(string name, string property)
        {
            _userProperties[name] = property;
            Console.WriteLine("[Firebase] user property {0} = {1}", name, property);
        }

        public sealed class LoggedEvent
        {
            public LoggedEvent(string name, Parameter[] parameters)
            {
                Name = name;
                Parameters = new Dictionary<string, object>();
                foreach (var parameter in parameters)
                {
                    Parameters[parameter.Name] = parameter.Value;
                }
            }

            public string Name { get; private set; }

            public IDictionary<string, object> Parameters { get; private set; }

            public override string ToString()
            {
                return Parameters.Count == 0
                    ? Name
                    : Name + " (" + string.Join(", ", Parameters.Select(p => p.Key + "=" + p.Value)) + ")";
            }
        }
    }
}
