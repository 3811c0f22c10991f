/*
 * Keeps one ad manager alive across scenes that loads and shows interstitial and rewarded video
 * ads through the Google Mobile Ads API. Two flags, canShowAd and canShowRewardAd, start false and
 * turn true only after coroutine cooldowns of 120 and 60 seconds. Showing an interstitial or
 * granting a reward clears its flag and restarts its timer. Ads are shown from their load
 * callbacks as soon as they arrive. The reward, close and load-failure callbacks all hide the
 * GameManager loading panel. A reward also calls GameManager.GiveAdReward, and a failure briefly
 * shows an error text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; any later instance destroys its own GameObject.
    /// </summary>
    public static AdController adController;
    public const string deathAd = "ca-app-pub-0000000000000000/0000000000";
    public const string rewardAd = "ca-app-pub-0000000000000000/1111111111";
    public const string appId = "ca-app-pub-0000000000000000~0000000000";

    /// <summary>
    /// Set true 120 seconds after Start or after an interstitial is shown, and cleared in
    /// OnAdLoaded; nothing in this class reads it, so callers check it before requesting.
    /// </summary>
    public bool canShowAd;
    /// <summary>
    /// Same rule for rewarded video, with a 60-second cooldown that restarts after each granted
    /// reward.
    /// </summary>
    public bool canShowRewardAd;
    InterstitialAd ad;
    RewardBasedVideoAd rewardBasedVideo;
    void Awake()
    {
        if (!adController)
        {
            adController = this;
        }
        else
        {
            Destroy(gameObject);
        }
        // Keeps the instance and its running cooldown coroutines through scene loads.
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        MobileAds.Initialize(appId);
        canShowAd = false;

        canShowRewardAd = false;

        StartCoroutine(CanShowDeathAd());
        StartCoroutine(CanShowRewardAd());

        // The rewarded-video object is a shared SDK instance, so its handlers are attached once
        // here; RequestRewardedVideo depends on Start having run first.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
    }

    public void RequestInterstitialAd()
    {

         // Each call builds a new interstitial and replaces the stored reference, so OnAdLoaded
         // shows whichever ad was requested last.
         ad = new InterstitialAd(deathAd);

        AdRequest request = new AdRequest.Builder().Build();
        ad.LoadAd(request);

        ad.OnAdLoaded += OnAdLoaded;
        
    }


    /// <summary>
    /// Loading is asynchronous; once the ad arrives it is shown at once, the flag is cleared and
    /// the 120-second timer starts again.
    /// </summary>
    public void OnAdLoaded(object sender, EventArgs args)
    {
        ad.Show();
        canShowAd = false;

        StartCoroutine(CanShowDeathAd());
    }

    public void RequestRewardedVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, rewardAd);
    }



    /// <summary>
    /// Shows the video as soon as it loads, so one RequestRewardedVideo call is enough to play it.
    /// </summary>
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        rewardBasedVideo.Show();
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
       
        GameManager.gameManager.loadingPanel.SetActive(false);
    }
    /// <summary>
    /// Hides the panel, clears the flag, grants the reward via GameManager, then restarts the
    /// 60-second cooldown.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        GameManager.gameManager.loadingPanel.SetActive(false);
        
        canShowRewardAd = false;
        GameManager.gameManager.GiveAdReward();
        
        StartCoroutine(CanShowRewardAd());
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);

        GameManager.gameManager.loadingPanel.SetActive(false);
        StartCoroutine(AdError());

    }

    /// <summary>
    /// Lets other objects restart the interstitial cooldown without touching the private coroutine.
    /// </summary>
    public void StartCanShowDeathAd()
    {
        StartCoroutine(CanShowDeathAd());
    }

    IEnumerator CanShowDeathAd()
    {
        yield return new WaitForSeconds(120);
        canShowAd = true;
    }

    public void StartCanShowRewardAd()
    {
        StartCoroutine(CanShowRewardAd());
    }

    IEnumerator CanShowRewardAd()
    {

        yield return new WaitForSeconds(60);
        canShowRewardAd = true;
    }

    /// <summary>
    /// Shows the error text for 3.5 seconds and then hides it; it runs on this persistent object,
    /// so a scene change does not stop it.
    /// </summary>
    IEnumerator AdError()
    {
        GameManager.gameManager.adErrorText.SetActive(true);
        yield return new WaitForSeconds(3.5f);
        GameManager.gameManager.adErrorText.SetActive(false);

    }
}
