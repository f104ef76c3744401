/*
 * Stand-in for Unity Ads (UnityEngine.Advertisements): supported, Initialize marks it initialised,
 * and Show prints the placement and reports to the callback that the video was watched.
 */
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
        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }
        public static bool isShowing { get { return false; } }

        public static void Initialize(string gameId, bool testMode) { isInitialized = true; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("[ad] " + placementId);
            showOptions.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
