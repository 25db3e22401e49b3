/*
 * Keeps a single ad controller alive across scenes that fetches an ad configuration as JSON when
 * it starts and then loads interstitial and rewarded video ads from it. The coroutine parses the
 * reply into an AdConfig and makes one random roll to pick either an Audience Network or an AdMob
 * interstitial, so only one of the two interstitial fields is ever created. When isHasReward is
 * set, it also wires up the AdMob rewarded video. Later calls to showFullAds and
 * showRewardAdsVideo show whichever ad is loaded, or start a new load in its place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AudienceNetwork;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// JsonUtility fills this from the server reply, so the field names must match the JSON keys, and
/// any missing key keeps its default (null id, zero percent).
/// </summary>
[Serializable]
class AdConfig
{
    public string idFullAdmobAndroid;
    public string idFullFbAndroid;
    public string idRewardAndroid;
    public string idFullAdmobIos;
    public string idFullFbIos;
    public string idRewardIos;
    /// <summary>
    /// The chance of picking Audience Network: the roll draws an integer from 1 to 99, so a value
    /// of 30 picks it on rolls 1 to 29, and a value of 0 or 1 never picks it.
    /// </summary>
    public int percentFb;
}

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// When true, the config request ignores serverUrl, idPackage and os and goes to a fixed local
    /// test endpoint.
    /// </summary>
    public bool isTesting = true;
    public string idPackage = "com.syvetra.bubblegames";
    /// <summary>
    /// Only the exact string "android" selects the Android ids, and any other value selects the iOS
    /// ids.
    /// </summary>
    public string os = "android";
    /// <summary>
    /// Minimum number of seconds between interstitials, compared strictly. Because Start stamps
    /// lastTimeShowAds, the first interstitial can appear only after this many seconds.
    /// </summary>
    public int timeBetweenShowAds = 240;
    public string serverUrl = "http://203.0.113.10:8080/adsserver-v3/game_config";
    /// <summary>
    /// Must already be set when the config reply arrives. Otherwise rewardBasedVideo stays null and
    /// every reward method does nothing.
    /// </summary>
    public bool isHasReward;

    private InterstitialAd interstitialFb;
    private GoogleMobileAds.Api.InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;
    private static AdsManager _instance;
    public static AdsManager Instance
    {
        get
        {
            return _instance;
        }
    }
    private AdConfig config;
    /// <summary>
    /// Set by the Audience Network load callback and cleared on show and on close, because that ad
    /// is checked through this flag and not asked directly.
    /// </summary>
    private bool isFbAdsLoaded;
    private DateTime lastTimeShowAds;
    public int numberReward = 0;
    // Use this for initialization
    void Awake()
    {
        // The first instance becomes the persistent singleton. Later copies, such as one in a
        // reloaded scene, are destroyed at once, so Instance always points at the first one.
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
            return;
        }
    }

    // Use this for initialization
    void Start()
    {
        lastTimeShowAds = DateTime.Now;
        StartCoroutine(getConfigFromServer());
    }

    /// <summary>
    /// Runs once from Start. On a network error nothing is created, so showFullAds finds both
    /// interstitials null and the reward calls return early.
    /// </summary>
    IEnumerator getConfigFromServer()
    {
        string url = serverUrl + "?id=" + idPackage + "&os=" + os;
        if (isTesting)
        {
            url = "http://localhost:8080/game_config?id=com.abc";
        }
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            Debug.Log(www.text);
            config = JsonUtility.FromJson<AdConfig>(www.text);
            // Only one network is requested here, and showFullAds only ever reloads the one that
            // exists, so the choice holds for the whole session.
            if (UnityEngine.Random.Range(1, 100) < config.percentFb)
            {
                requestFullFbAds();

            }
            else
            {
                requestFullAdmob();
            }

            if (isHasReward)
            {

                // The handlers are attached once, on the shared rewarded video instance.
                // requestRewardBasedVideo may then reload it many times without attaching them
                // again.
                rewardBasedVideo = RewardBasedVideoAd.Instance;

                // Called when the user should be rewarded for watching a video.
                rewardBasedVideo.OnAdRewarded += RewardBasedVideo_OnAdRewarded;
                // Called when the ad is closed.
                rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
                // Called when the ad failed to load.
                rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;

                requestRewardBasedVideo();
            }


        }


    }

    private void requestFullAdmob()
    {
        if (interstitial != null)
        {
            // The old ad is destroyed before its reference is replaced by the new one.
            interstitial.Destroy();
        }
        if (os.Equals("android"))
        {
            interstitial = new GoogleMobileAds.Api.InterstitialAd(config.idFullAdmobAndroid);
        }
        else
        {
            interstitial = new GoogleMobileAds.Api.InterstitialAd(config.idFullAdmobIos);
        }
        AdRequest request = new AdRequest.Builder()
            .Build();
        interstitial.LoadAd(request);
    }

    private void requestFullFbAds()
    {
        if (interstitialFb != null)
        {
            interstitialFb.Dispose();
        }
        if (os.Equals("android"))
        {
            interstitialFb = new InterstitialAd(config.idFullFbAndroid);
        }
        else
        {
            interstitialFb = new InterstitialAd(config.idFullFbIos);
        }

        // Set delegates to get notified on changes or when the user interacts with the ad.
        interstitialFb.Register(gameObject);
        interstitialFb.InterstitialAdDidLoad = (delegate ()
           {
               Debug.Log("Interstitial ad loaded.");
               isFbAdsLoaded = true;
           });
        interstitialFb.InterstitialAdDidFailWithError = (delegate (string error)
          {
              Debug.Log("Interstitial ad failed to load with error: " + error);
          });
        interstitialFb.InterstitialAdDidClose = (delegate ()
         {
             Debug.Log("Interstitial ad close.");
             isFbAdsLoaded = false;
         });

        // Initiate a request to load an ad.
        interstitialFb.LoadAd();
    }
    /// <summary>
    /// Does nothing until the interval has passed. Each call then either shows the loaded
    /// interstitial and restarts the timer, or starts a new load and shows nothing, so the caller
    /// has to call again later.
    /// </summary>
    public void showFullAds()
    {
        if (DateTime.Now.Subtract(lastTimeShowAds).TotalSeconds > timeBetweenShowAds)
        {
            if (interstitial != null)
            {
                if (interstitial.IsLoaded())
                {
                    interstitial.Show();
                    lastTimeShowAds = DateTime.Now;
                }
                else
                {
                    requestFullAdmob();
                }

            }
            else if (interstitialFb != null)
            {
                if (isFbAdsLoaded)
                {
                    interstitialFb.Show();
                    isFbAdsLoaded = false;
                    lastTimeShowAds = DateTime.Now;
                }
                else
                {
                    requestFullFbAds();
                }
            }
        }
    }

    /// <summary>
    /// If no video is ready, this starts a load instead, and a later call can then show it.
    /// </summary>
    public void showRewardAdsVideo()
    {
        if (rewardBasedVideo != null)
        { 
            if (rewardBasedVideo.IsLoaded())
            {
                rewardBasedVideo.Show();
                return;
            }
        }
        requestRewardBasedVideo();
    }

    private void requestRewardBasedVideo()
    {
        // Returns early until the config has arrived and the reward setup has run.
        if (rewardBasedVideo == null || config == null)
        {
            return;
        }
        AdRequest request = new AdRequest.Builder()
                .Build();
        if (os.Equals("android"))
        {
            this.rewardBasedVideo.LoadAd(request, config.idRewardAndroid);

        }
        else
        {
            this.rewardBasedVideo.LoadAd(request, config.idRewardIos);

        }
    }

    private void RewardBasedVideo_OnAdRewarded(object sender, Reward e)
    {
    }

    private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // Loads the next video as soon as one closes, so isHaveReward becomes true again once that
        // load finishes.
        requestRewardBasedVideo();
    }

    private void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {

    }

    public bool isHaveReward()
    {
        return rewardBasedVideo != null && rewardBasedVideo.IsLoaded();
    }

    void OnDestroy()
    {
        if (interstitialFb != null)
        {
            interstitialFb.Dispose();
        }
        Debug.Log("InterstitialAdTest was destroyed!");
    }

}
