// Stand-in for the Unity Ads service (UnityEngine.Advertisements): the rewarded ad is always ready,
// prints that it was shown and reports Finished. Not the SDK's code.
using System;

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
        public static bool isShowing { get; private set; }

        public static bool IsReady(string placementId) { return true; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            isShowing = true;
            Console.WriteLine("Unity Ads: showed " + (placementId ?? "the default placement"));
            isShowing = false;
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
