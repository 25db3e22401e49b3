// Stand-in for the two mobile ad SDKs (GoogleMobileAds.Api and AudienceNetwork) that AdsManager
// calls. No ad service: a load fills at once, Show() logs "<network> ad <id> shown" and closes it.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("AdMob ad " + adUnitId + " shown");
        }
        public void Destroy() => loaded = false;
    }

    public class Reward : EventArgs { }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        string adUnitId;
        bool loaded;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            if (adUnitId == null) { OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no ad unit id" }); return; }
            loaded = true;
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("AdMob ad " + adUnitId + " shown");
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace AudienceNetwork
{
    public delegate void FBInterstitialAdBridgeCallback();
    public delegate void FBInterstitialAdBridgeErrorCallback(string error);
}

/// <summary>
/// AudienceNetwork's interstitial. It is declared outside its namespace on purpose: AdsManager
/// imports both SDKs' namespaces, and both have an InterstitialAd; a type of the global namespace
/// is found before imported ones, so AdsManager's plain "InterstitialAd" means this one, as it
/// does in the game, while "GoogleMobileAds.Api.InterstitialAd" stays the other.
/// </summary>
public class InterstitialAd : IDisposable
{
    readonly string placementId;
    public AudienceNetwork.FBInterstitialAdBridgeCallback InterstitialAdDidLoad;
    public AudienceNetwork.FBInterstitialAdBridgeErrorCallback InterstitialAdDidFailWithError;
    public AudienceNetwork.FBInterstitialAdBridgeCallback InterstitialAdDidClose;

    public InterstitialAd(string placementId) { this.placementId = placementId; }
    public void Register(GameObject gameObject) { }
    public void LoadAd()
    {
        if (placementId == null) InterstitialAdDidFailWithError?.Invoke("no placement id");
        else InterstitialAdDidLoad?.Invoke();
    }
    public bool Show()
    {
        Debug.Log("Facebook ad " + placementId + " shown");
        InterstitialAdDidClose?.Invoke();
        return true;
    }
    public void Dispose() { }
}
