// Stand-in for Unity Ads (UnityEngine.Advertisements) and Unity Analytics (UnityEngine.Analytics),
// not the real services: an ad is always ready and is watched to the end; an analytics event
// prints a line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId = null) => true;

        /// <summary>Shows the ad, watched to the end: the callback gets Finished.</summary>
        public static void Show(string placementId, ShowOptions showOptions = null)
        {
            Debug.Log("Unity Ads: shown " + placementId);
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            string data = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
            Debug.Log("Analytics: " + customEventName + (data.Length > 0 ? " {" + data + "}" : ""));
        }
    }
}
