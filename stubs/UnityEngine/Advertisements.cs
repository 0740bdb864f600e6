// Stand-in for Unity Ads (UnityEngine.Advertisements): a video "shows" as one printed line and
// always finishes.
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
        private static bool initialized;

        public static void Initialize(string gameId)
        {
            initialized = true;
        }

        public static bool IsReady() => initialized;

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[Unity Ads] a video ad shows");
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
