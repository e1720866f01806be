// Stand-in for the ironSource ads SDK, not the real plug-in: a rewarded video is always
// available, and showing it ends as watched: onRewardedVideoAdRewardedEvent is raised at once.
using System;
using UnityEngine;

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
}

public class IronSourcePlacement
{
    private readonly string placementName;
    private readonly string rewardName;
    private readonly int rewardAmount;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.placementName = placementName;
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }
}

public static class IronSourceEvents
{
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;

    internal static void RaiseRewarded(IronSourcePlacement placement)
    {
        onRewardedVideoAdRewardedEvent?.Invoke(placement);
    }

    /// <summary>Host side: drops every handler (they outlive scenes, as on a device), e.g. between test runs.</summary>
    public static void Reset()
    {
        onRewardedVideoAdRewardedEvent = null;
    }
}

public class IronSource
{
    private static IronSource agent;

    public static IronSource Agent => agent ?? (agent = new IronSource());

    public void init(string appKey, params string[] adUnits)
    {
        Debug.Log("IronSource: init " + appKey + " [" + string.Join(", ", adUnits ?? new string[0]) + "]");
    }

    public void validateIntegration()
    {
        Debug.Log("IronSource: validateIntegration");
    }

    public void onApplicationPause(bool isPaused)
    {
    }

    public bool isRewardedVideoAvailable() => true;

    /// <summary>Shows the video, which is watched to the end: the reward event is raised.</summary>
    public void showRewardedVideo()
    {
        Debug.Log("IronSource: rewarded video watched");
        IronSourceEvents.RaiseRewarded(new IronSourcePlacement("DefaultRewardedVideo", "Virtual Item", 1));
    }
}
