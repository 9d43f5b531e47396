// Stand-in for Unity Ads: there is no ad to show here, so an ad is ready unless a test says not and,
// a frame after it is shown, its result is Finished.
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

        public static bool IsReady()
        {
            return ready;
        }

        public static bool IsReady(string placementId)
        {
            return ready;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ad shown: " + placementId);
            Engine.schedule(() => options.resultCallback(ShowResult.Finished), 0);
        }
    }
}
