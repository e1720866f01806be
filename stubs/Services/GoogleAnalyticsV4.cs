// Stand-in for Google Analytics for Unity (GoogleAnalyticsV4), not the real plug-in: a component
// that, once in the scene, is GoogleAnalyticsV4.instance; each hit prints a line.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;

    private void Awake()
    {
        if (instance == null)
            instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    public void LogScreen(string title)
    {
        Debug.Log("GoogleAnalytics screen: " + title);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("GoogleAnalytics event: " + eventCategory + " / " + eventAction + " / " + eventLabel + " = " + value);
    }
}
