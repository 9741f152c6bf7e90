// Stand-in for Unity Ads (UnityEngine.Advertisements): plays nothing, records each request and reports a finished show.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static List<string> Requests = new List<string>();

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode = false)
        {
            isInitialized = true;
            Record("Initialize(" + gameId + ")");
        }

        public static bool IsReady(string placementId = null)
        {
            return isInitialized;
        }

        public static void Show(string placementId = null, ShowOptions options = null)
        {
            Record("Show(" + placementId + ")");
            if (options != null && options.resultCallback != null)
            {
                // Nothing is played: the callback gets Finished at once, while Unity Ads reports
                // the result only after the ad closes.
                options.resultCallback(ShowResult.Finished);
            }
        }

        private static void Record(string line)
        {
            Requests.Add(line);
            Debug.Log("[UnityAds] " + line);
        }
    }
}
