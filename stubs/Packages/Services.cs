// Stand-ins for the outside services that no registry serves here: GameAnalytics (keeps each event
// where a test can read it), ConsoliAds (a plain ad stand-in) and IAPPlugin (billing that answers unpaid).
using System;
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static List<string> Events = new List<string>();
        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, int score) =>
            Events.Add($"{status}: {progression01} ({score})");
        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, string progression03) =>
            Events.Add($"{status}: {progression01}{progression02}{progression03}");
    }

    public static class GA_Analytics
    {
        public static List<string> Screens = new List<string>();
        public static void LogScreen(string screen) => Screens.Add(screen);
    }
}

public enum AdNetworkQueueType { Priority, RoundRobin }

/// <summary>Shows no ads. A rewarded video is available only when a test or the example says so; a shown
/// video ends, raising onRewardedVideoAdCompletedEvent, when the viewer is said to finish it.</summary>
public class ConsoliAds
{
    public static ConsoliAds Instance = new ConsoliAds();
    public static event Action onRewardedVideoAdCompletedEvent;
    public AdNetworkQueueType queueType;
    public int interstitialsShown;
    public bool rewardedVideoAvailable;
    public bool videoPlaying;

    public void setAdNetworkQueueType(AdNetworkQueueType type) { queueType = type; }
    public void ShowInterstitial(int sceneIndex) { interstitialsShown++; }
    public bool IsRewardedVideoAvailable(int sceneIndex) => rewardedVideoAvailable;
    public void ShowRewardedVideo(int sceneIndex) { videoPlaying = rewardedVideoAvailable; }

    /// <summary>Stand-in only: the viewer watches the video that is playing to its end.</summary>
    public void FinishVideo()
    {
        if (!videoPlaying) return;
        videoPlaying = false;
        onRewardedVideoAdCompletedEvent?.Invoke();
    }
}

/// <summary>Billing stand-in: keeps what was asked; no purchase succeeds and nothing is unlocked.</summary>
public static class IAPPlugin
{
    public static List<string> Requests = new List<string>();
    public static void BuyProduct(string productId) { Requests.Add("buy " + productId); }
    public static void RestorePurchases() { Requests.Add("restore"); }
}
