// Stand-in for the Unity Ads service and Unity Analytics: no ad network and no analytics server here.
// An ad "plays" at once and reports its result; events are printed.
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
        public static bool isSupported = true;
        // The result of every ad shown; a test may make it Skipped or Failed.
        public static ShowResult result = ShowResult.Finished;
        static bool initialized;

        public static void Initialize(string gameId, bool testMode) => initialized = true;

        public static bool IsReady(string placementId) => initialized && isSupported;

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ad " + placementId + " played: " + result);
            options.resultCallback(result);
        }
    }
}

namespace UnityEngine.Analytics.Experimental
{
    public enum AdvertisingNetwork { UnityAds }

    public static class AnalyticsEvent
    {
        public static void AdStart(bool rewarded, AdvertisingNetwork network, string placementId) => Debug.Log("Analytics: AdStart " + placementId + " on " + network + (rewarded ? ", rewarded" : ""));
    }
}
