// Stand-ins for the outside code that src/ calls and that no registry serves: an image effect of Unity's
// standard assets, the ad and analytics SDKs and the ad worker. None is rebuilt: each only records or
// prints what the real one would do, so that the game's own code runs.
using System;
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>The camera's blur effect; the stand-in draws nothing.</summary>
    public class BlurOptimized : MonoBehaviour { }
}

namespace GoogleMobileAds.Api
{
    public class AdSize { }

    public class AdRequest { }
}

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public static GoogleAnalyticsV3 instance;

    void Awake()
    {
        instance = this;
    }

    public void LogEvent(string category, string action, string label, long value)
    {
        Debug.Log("[analytics] " + category + " / " + action + " / " + label + " / " + value);
    }
}

public class UnityAds : MonoBehaviour
{
    public static UnityAds instance;
    public Action onCompleteRewaredAd;
    /// <summary>No ad network here: no video is ready unless a test says so.</summary>
    public bool rewardedVideoReady;

    void Awake()
    {
        instance = this;
    }

    public bool IsRewardedVideoReady() => rewardedVideoReady;

    public void ShowRewardedVideo()
    {
        Debug.Log("[ads] rewarded video shown");
        onCompleteRewaredAd?.Invoke();
    }
}

public class JobWorker : MonoBehaviour
{
    public static JobWorker instance;

    void Awake()
    {
        instance = this;
    }

    public void ShowInterstitialAd()
    {
        Debug.Log("[ads] an interstitial would show here");
    }
}
