/*
 * Keeps one Unity object alive across scene loads to show Google Mobile Ads interstitials,
 * rewarded videos and banners. Start requests the first interstitial and takes the rewarded-video
 * singleton, so the show methods depend on Start having run first. Static banner methods share the
 * static bannerView and a PlayerPrefs integer under "PAK", which reads 1 while a banner has been
 * created and not yet destroyed. Showing an interstitial immediately requests the next one, and
 * every event handler only logs.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class AdmobScript : MonoBehaviour
{

    /// <summary>
    /// Set by the first Awake; every later copy of this component is destroyed, so this refers to
    /// the surviving object.
    /// </summary>
    public static AdmobScript instance;

    /// <summary>
    /// Shared by all six banner methods: each overwrites this reference, so only the newest banner
    /// can be hidden or destroyed through it.
    /// </summary>
    public static BannerView bannerView;
    public static InterstitialAd interstitial;
    public static RewardBasedVideoAd reward;

    private void Awake()
    {
        // When the object reappears, for example because its scene loads again, the duplicate is
        // destroyed so a second set of ads is never requested.
        if (instance)
        {
            DestroyImmediate(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this;
        }
    }

    void Start()
    {
        initAdmob();
        // Rewarded requests and ShowRewardBasedVideo both read this field, so they need Start to
        // have run first.
        reward = RewardBasedVideoAd.Instance;

        // No banner exists at launch, but a 1 saved by an earlier session would survive, and Hidee
        // would then call Hide on a null bannerView.
        PlayerPrefs.SetInt("PAK", 0);
    }

    public void initAdmob()
    {

        RequestInterstitial();
    }


    public void showInterstitial() {

        // After Show, a fresh InterstitialAd replaces the static field so the next call has one
        // loading; AddsCalling.LoadFbInterstitial is triggered alongside. When nothing is loaded,
        // InterstitialAdTest.instance shows instead.
        if (interstitial.IsLoaded())
        {
            
            interstitial.Show();
            RequestInterstitial();
            AddsCalling.LoadFbInterstitial();


        }
        else if (!interstitial.IsLoaded())
        {
            InterstitialAdTest.instance.ShowInterstitial();
        }
    }

    /// <summary>
    /// The six InitBanner methods differ only in AdPosition and size; TopRight alone uses the fixed
    /// AdSize.Banner rather than SmartBanner. None of them destroys the previous banner, so callers
    /// go through the Banner methods below.
    /// </summary>
    public static void InitBannerTopLeft()
    {

        bannerView = new BannerView(
            AddIds.AdmobBannerId, AdSize.SmartBanner,
              AdPosition.TopLeft);

        // Show is called straight after LoadAd, without waiting for the load to finish.
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);

        //show banner

        bannerView.Show();
    }

    public static void InitBannerTopRight()
    {

        bannerView = new BannerView(
            AddIds.AdmobBannerId, AdSize.Banner,
              AdPosition.TopRight);

        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);

        //show banner

        bannerView.Show();
    }

    public static void InitBannerTopCenter()
    {

        bannerView = new BannerView(
            AddIds.AdmobBannerId, AdSize.SmartBanner,
              AdPosition.Top);

        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);

        //show banner

        bannerView.Show();
    }

    public static void InitBannerBottomLeft()
    {

        bannerView = new BannerView(
            AddIds.AdmobBannerId, AdSize.SmartBanner,
              AdPosition.BottomLeft);

        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);

        //show banner

        bannerView.Show();
    }

    public static void InitBannerBottomRight()
    {

        bannerView = new BannerView(
            AddIds.AdmobBannerId, AdSize.SmartBanner,
              AdPosition.BottomRight);

        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);

        //show banner

        bannerView.Show();
    }

    public static void InitBannerBottomCenter()
    {

        bannerView = new BannerView(
            AddIds.AdmobBannerId, AdSize.SmartBanner,
              AdPosition.Bottom);

        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);

        //show banner

        bannerView.Show();
    }

    public static void BannerTL()
    {

        // A stored flag of 1 means a banner was shown and not yet hidden, so the old banner is
        // hidden and destroyed before a new one replaces the static bannerView reference.
        if (PlayerPrefs.GetInt("PAK") == 1)
        {
            Hidee();
            PlayerPrefs.SetInt("PAK", 1);
        }

        // Trace with the flag at 1: Hidee destroys the old banner and sets 0, the line above sets
        // 1, a new top-left banner is created, then the flag is 1 again. With the flag at 0 the
        // hide step is skipped.
        InitBannerTopLeft();
        PlayerPrefs.SetInt("PAK", 1);
    }
    /// <summary>
    /// Same hide-then-create sequence as BannerTL, for the top-right position.
    /// </summary>
    public static void BannerTR()
    {

        if (PlayerPrefs.GetInt("PAK") == 1)
        {
            Hidee();
            PlayerPrefs.SetInt("PAK", 1);
        }

        InitBannerTopRight();
        PlayerPrefs.SetInt("PAK", 1);
    }
    public static void BannerTC()
    {

        if (PlayerPrefs.GetInt("PAK") == 1)
        {
            Hidee();
            PlayerPrefs.SetInt("PAK", 1);
        }

        InitBannerTopCenter();
        PlayerPrefs.SetInt("PAK", 1);
    }
    public static void BannerBL()
    {

        if (PlayerPrefs.GetInt("PAK") == 1)
        {
            Hidee();
            PlayerPrefs.SetInt("PAK", 1);
        }

        InitBannerBottomLeft();
        PlayerPrefs.SetInt("PAK", 1);
    }
    public static void BannerBR()
    {

        if (PlayerPrefs.GetInt("PAK") == 1)
        {
            Hidee();
            PlayerPrefs.SetInt("PAK", 1);
        }

        InitBannerBottomRight();
        PlayerPrefs.SetInt("PAK", 1);
    }
    public static void BannerBC()
    {

        if (PlayerPrefs.GetInt("PAK") == 1)
        {
            Hidee();
            PlayerPrefs.SetInt("PAK", 1);
        }

        InitBannerBottomCenter();
        PlayerPrefs.SetInt("PAK", 1);
    }

    public static void Hidee()
    {

        // Acts on the stored flag rather than checking bannerView for null, and resets it to 0 so
        // repeated calls do nothing.
        if (PlayerPrefs.GetInt("PAK") == 1)
        {
                    bannerView.Hide();
                    bannerView.Destroy();
            PlayerPrefs.SetInt("PAK", 0);
        }
    }

    public void RequestInterstitial()
    {
            // Each call builds a new ad object, so the handlers below are attached to that
            // instance only.
            interstitial = new InterstitialAd(AddIds.AdmobInterstitialId);

            AdRequest request = new AdRequest.Builder().Build();

            interstitial.LoadAd(request);

            interstitial.OnAdClosed += _interstitial_OnAdClosed;
            //Called when an ad request failed to load.
            interstitial.OnAdFailedToLoad += _interstitial_OnAdFailedToLoad;
            interstitial.OnAdLeavingApplication += _interstitial_OnAdLeavingApplication;
            //Called when an ad request has successfully loaded.
            interstitial.OnAdLoaded += _interstitial_OnAdLoaded;
            interstitial.OnAdOpening += _interstitial_OnAdOpening;
    }
    public void RequestRewardBasedVideo()
    {
        // Uses createAdRequest, unlike the interstitial and banner requests, which send an empty
        // request.
        reward.LoadAd(createAdRequest(), AddIds.AdmobRewardedId);
    }

    public static void ShowRewardBasedVideo()
    {
        // When no video is loaded this only prints a message; it does not start a new load.
        if (reward.IsLoaded())
        {
            reward.Show();
        }
        else
        {
            print("Reward based video ad is not ready yet.");
        }
    }
    private AdRequest createAdRequest()
    {
        // Builds a request with test devices, a keyword, targeting values and an extra; in this
        // file only the rewarded request uses it.
        return new AdRequest.Builder()
                .AddTestDevice(AdRequest.TestDeviceSimulator)
                .AddTestDevice("YOUR_TEST_DEVICE_ID")
                .AddKeyword("game")
                .SetGender(Gender.Male)
                .SetBirthday(new DateTime(1985, 1, 1))
                .TagForChildDirectedTreatment(false)
                .AddExtra("color_bg", "9B30FF")
                .Build();

    }

    /// <summary>
    /// These handlers only print the event name, plus the error message for a failed load.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received.");

    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print(
            "HandleFailedToReceiveAd event received with message: " + args.Message);


    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        print("HandleAdOpened event received");

    }


    void HandleAdClosing(object sender, EventArgs args)
    {
        print("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }

    /// <summary>
    /// The interstitial handlers are attached in RequestInterstitial and log the runtime type name
    /// followed by the event.
    /// </summary>
    void _interstitial_OnAdOpening(object sender, EventArgs e)
    {
        Debug.Log(GetType() + "- OnAdOpening() was fired ");


    }

    void _interstitial_OnAdLoaded(object sender, EventArgs e)                        //Called when an ad request has successfully loaded.
    {
            Debug.Log(GetType() + "- OnAdLoaded() was fired ");

    }

    void _interstitial_OnAdLeavingApplication(object sender, EventArgs e)            //Called when the ad click caused the user to leave the application.
    {
        Debug.Log(GetType() + "- OnAdLeavingApplication() was fired ");

    }

    void _interstitial_OnAdClosed(object sender, EventArgs e)                        //Called when the ad is closed.
    {
        Debug.Log(GetType() + "- OnCloseAd() was fired ");
    }
    void _interstitial_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)   //Called when an ad request failed to load.
    {
        Debug.Log(GetType() + "- OnAdFailedToLoad() was fired ");

    }
}
