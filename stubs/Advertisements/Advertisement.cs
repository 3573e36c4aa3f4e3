// Stand-in for the ad service (UnityEngine.Advertisements): there are no ads here. Show shows
// nothing, counts the show and reports its result to the callback at once; Initialize records the id.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static string gameId { get; private set; }
        public static bool testMode { get; private set; }
        /// <summary>How many ads were asked for.</summary>
        public static int showCount { get; set; }
        public static bool isSupported => true;
        public static bool isShowing => false;

        public static void Initialize(string appId, bool testMode)
        {
            gameId = appId;
            Advertisement.testMode = testMode;
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            showCount++;
            Debug.Log("Ad shown: " + zoneId);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
