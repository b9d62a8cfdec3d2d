// Stand-in for the engine's ads kit (UnityEngine.Advertisements): no ad is ready unless a test's own
// call fills one (GoogleMobileAds.Api.StandInAds.Fill); shown, it finishes when watched to the end,
// else it is skipped.
using System;
using GoogleMobileAds.Api;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }
        public static void Initialize(string gameId) { isInitialized = true; }
        public static bool IsReady(string placementId) { return StandInAds.fills.Count > 0; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            var result = StandInAds.fills.Count == 0 ? ShowResult.Failed : StandInAds.fills.Dequeue() ? ShowResult.Finished : ShowResult.Skipped;
            showOptions?.resultCallback?.Invoke(result);
        }
    }
}
