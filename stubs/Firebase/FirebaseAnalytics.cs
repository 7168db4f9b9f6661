// Stand-in for Firebase.Analytics.FirebaseAnalytics: records events in memory and prints a line for each.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        private static readonly List<LoggedEvent> _loggedEvents = new List<LoggedEvent>();

        public static IList<LoggedEvent> LoggedEvents
        {
            get { return _loggedEvents; }
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            var loggedEvent = new LoggedEvent(name, parameters ?? new Parameter[0]);
            // Nothing is sent anywhere: events only collect in LoggedEvents, which nothing in this
            // class clears.
            _loggedEvents.Add(loggedEvent);
            Console.WriteLine("[Firebase] event {0}", loggedEvent);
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
