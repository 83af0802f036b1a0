// Stand-in for the Google Mobile Ads plug-in's GoogleMobileAd, plain: no network. An interstitial load
// completes at the start of the next frame; showing a ready one records "admob:interstitial" in
// EngineHost.AdsShown. EngineHost.Reset clears it all.
using System;
using UnityEngine;

public static class GoogleMobileAd
{
    static GoogleMobileAd() { EngineHost.Resetting += Reset; }

    public static bool IsInited { get; private set; }
    public static bool IsInterstitialReady { get; private set; }

    /// <summary>Raised when a load completes, the ad then being ready.</summary>
    public static event Action OnInterstitialLoaded;

    public static void Init() { IsInited = true; }

    public static void StartInterstitialAd() { LoadInterstitialAd(); }

    public static void LoadInterstitialAd()
    {
        EngineHost.Later(() =>
        {
            IsInterstitialReady = true;
            OnInterstitialLoaded?.Invoke();
        });
    }

    /// <summary>Shows the ready ad, which is then used up; does nothing when none is ready.</summary>
    public static void ShowInterstitialAd()
    {
        if (!IsInterstitialReady) return;
        IsInterstitialReady = false;
        EngineHost.AdsShown.Add("admob:interstitial");
    }

    static void Reset()
    {
        IsInited = false;
        IsInterstitialReady = false;
        OnInterstitialLoaded = null;
    }
}
