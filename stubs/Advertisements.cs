// Stand-in for Unity Ads (UnityEngine.Advertisements, the legacy plugin API): an ad is always
// ready, and showing one records it and reports it watched to the end, or what a test's own call
// set in NextResult for that one show. It grants nothing itself.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // The placement of every ad shown, in order (null for the default placement).
        public static readonly List<string> Shown = new List<string>();

        // What the next show reports; it goes back to Finished after that show.
        public static ShowResult NextResult = ShowResult.Finished;

        public static bool IsReady()
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Shown.Add(placementId);
            if (options != null && options.resultCallback != null)
            {
                ShowResult result = NextResult;
                NextResult = ShowResult.Finished;
                options.resultCallback(result);
            }
        }
    }
}
