// Stand-in for Unity Ads (UnityEngine.Advertisements), with no ad network behind it: one static flag
// says whether an ad is ready and one static result is reported when an ad is shown; a test may set
// both.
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
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;
        public static int shown;

        public static bool IsReady() { return ready; }
        public static bool IsReady(string placementId) { return ready; }

        public static void Show()
        {
            Show(null, null);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            shown++;
            Debug.Log(placementId == null ? "ad shown" : "ad shown: " + placementId);
            if (options != null && options.resultCallback != null)
                options.resultCallback(result);
        }
    }
}
