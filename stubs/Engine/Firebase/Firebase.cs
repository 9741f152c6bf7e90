// Stand-in for the Firebase SDK (Firebase, Firebase.Analytics): dependencies always available; each analytics call is recorded and printed.
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public static class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            // Resolves at once with Available, whatever the device; the real Firebase check can
            // report other statuses on Android when the services it needs are missing or out of
            // date.
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name;
        internal readonly string value;

        public Parameter(string parameterName, string parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }
    }

    public static class FirebaseAnalytics
    {
        public const string EventLogin = "login";

        // Calls may come from a task continuation, so adding is locked.
        public static List<string> Logged = new List<string>();

        public static void LogEvent(string name)
        {
            Record(name);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            string line = name;
            foreach (Parameter p in parameters)
            {
                line += " " + p.name + "=" + p.value;
            }
            Record(line);
        }

        public static void SetUserProperty(string name, string property)
        {
            Record("UserProperty " + name + "=" + property);
        }

        private static void Record(string line)
        {
            lock (Logged)
            {
                Logged.Add(line);
            }
            Debug.Log("[Firebase] " + line);
        }
    }
}
