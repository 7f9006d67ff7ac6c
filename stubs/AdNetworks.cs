// Stand-ins for the ad networks' SDKs (Google Mobile Ads, Chartboost, AppLovin, ironSource, the
// scene scripts of Facebook Audience Network, Unity Ads' helper) and the Google Analytics v4
// plug-in. They are services, not rebuilt: each logs what it is asked to do. An ad becomes ready
// only when it is loaded while the network is reachable (for AdMob, from an ad unit of its own
// format), and showing it uses it up.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Which ads are loaded, shared by the stand-ins below.</summary>
internal static class Ad
{
    internal static readonly HashSet<object> Ready = new HashSet<object>();
    internal static bool Online => Application.internetReachability != NetworkReachability.NotReachable;

    internal static bool Load(string what, object ad = null)
    {
        if (Online)
            Ready.Add(ad ?? what);
        else
            Ready.Remove(ad ?? what);
        Debug.Log(what + (Online ? " loaded" : " failed to load: no network"));
        return Online;
    }

    /// <summary>The format each ad unit was first used for; a unit serves that format alone.</summary>
    static readonly Dictionary<string, string> units = new Dictionary<string, string>();

    /// <summary>Loads the ad as Load does, or fails it when the unit serves another format.</summary>
    internal static bool Load(string what, object ad, string unit)
    {
        if (!units.TryAdd(unit, what) && units[unit] != what)
        {
            Ready.Remove(ad);
            Debug.Log(what + " failed to load: ad unit " + unit + " is for " + units[unit]);
            return false;
        }
        return Load(what, ad);
    }

    internal static bool Show(string what, object ad = null)
    {
        bool shown = Ready.Remove(ad ?? what);
        Debug.Log(what + (shown ? " shown" : " not ready"));
        return shown;
    }
}

namespace GoogleMobileAds.Api
{
    public enum Gender { Unknown, Male, Female }

    public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize("Banner"), SmartBanner = new AdSize("SmartBanner");
        readonly string size;

        AdSize(string size)
        {
            this.size = size;
        }

        public override string ToString()
        {
            return size;
        }
    }

    /// <summary>The stand-in serves no targeted ads, so the builder only chains.</summary>
    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public Builder AddKeyword(string keyword) { return this; }
            public Builder SetGender(Gender gender) { return this; }
            public Builder SetBirthday(DateTime birthday) { return this; }
            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) { return this; }
            public Builder AddExtra(string key, string value) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class BannerView
    {
        readonly AdSize size;
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition adPosition)
        {
            size = adSize;
            position = adPosition;
        }

        public void LoadAd(AdRequest request)
        {
            Ad.Load("AdMob banner", this);
        }

        public void Show()
        {
            Debug.Log("AdMob banner (" + size + ") shown at " + position);
        }

        public void Hide()
        {
            Debug.Log("AdMob banner at " + position + " hidden");
        }

        public void Destroy()
        {
            Debug.Log("AdMob banner at " + position + " destroyed");
        }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        readonly string unit;

        public InterstitialAd(string adUnitId)
        {
            unit = adUnitId;
        }

        /// <summary>The result and its event arrive at the next frame, as the SDK's callbacks do.</summary>
        public void LoadAd(AdRequest request)
        {
            Engine.later.Add(() =>
            {
                if (Ad.Load("AdMob interstitial", this, unit))
                    OnAdLoaded?.Invoke(this, EventArgs.Empty);
                else
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Network Error" });
            });
        }

        public bool IsLoaded()
        {
            return Ad.Ready.Contains(this);
        }

        public void Show()
        {
            if (Ad.Show("AdMob interstitial", this))
            {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Ad.Load("AdMob rewarded video", this, adUnitId);
        }

        public bool IsLoaded()
        {
            return Ad.Ready.Contains(this);
        }

        public void Show()
        {
            Ad.Show("AdMob rewarded video", this);
        }
    }
}

namespace ChartboostSDK
{
    public enum CBLocation { Default }

    public static class Chartboost
    {
        public static void cacheInterstitial(CBLocation location)
        {
            Ad.Load("Chartboost interstitial at " + location);
        }

        public static void showInterstitial(CBLocation location)
        {
            Ad.Show("Chartboost interstitial at " + location);
        }
    }
}

namespace UnityEngine.Monetization
{
    // The scripts only import this namespace; nothing of it is called.
    internal static class Monetization { }
}

public static class AppLovin
{
    const string Interstitial = "AppLovin interstitial", Rewarded = "AppLovin rewarded interstitial";

    public static void InitializeSdk()
    {
        Debug.Log("AppLovin initialised");
    }

    public static void PreloadInterstitial()
    {
        Ad.Load(Interstitial);
    }

    public static bool HasPreloadedInterstitial()
    {
        return Ad.Ready.Contains(Interstitial);
    }

    public static void ShowInterstitial()
    {
        Ad.Show(Interstitial);
    }

    public static void LoadRewardedInterstitial()
    {
        Ad.Load(Rewarded);
    }

    public static bool IsIncentInterstitialReady()
    {
        return Ad.Ready.Contains(Rewarded);
    }

    public static void ShowRewardedInterstitial()
    {
        Ad.Show(Rewarded);
    }
}

public class IronSource
{
    const string Interstitial = "ironSource interstitial", Rewarded = "ironSource rewarded video";

    public static IronSource Agent { get; } = new IronSource();

    public void init(string appKey)
    {
        Debug.Log("ironSource initialised with app key " + appKey);
        LoadRewardedVideo();
    }

    /// <summary>Each frame after init the SDK loads a rewarded video by itself while the network is on.</summary>
    void LoadRewardedVideo()
    {
        if (Ad.Online && !Ad.Ready.Contains(Rewarded))
            Ad.Load(Rewarded);
        Engine.later.Add(LoadRewardedVideo);
    }

    public void loadInterstitial()
    {
        Ad.Load(Interstitial);
    }

    public bool isInterstitialReady()
    {
        return Ad.Ready.Contains(Interstitial);
    }

    public void showInterstitial()
    {
        Ad.Show(Interstitial);
    }

    public bool isRewardedVideoAvailable()
    {
        return Ad.Ready.Contains(Rewarded);
    }

    public void showRewardedVideo()
    {
        Ad.Show(Rewarded);
    }
}

/// <summary>Facebook Audience Network's interstitial scene script; it loads one when it starts.</summary>
public class InterstitialAdTest : MonoBehaviour
{
    public static InterstitialAdTest instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        LoadInterstitial();
    }

    public void LoadInterstitial()
    {
        Ad.Load("FB interstitial");
    }

    public void ShowInterstitial()
    {
        Ad.Show("FB interstitial");
    }
}

/// <summary>Facebook Audience Network's banner scene script.</summary>
public class AdViewTest : MonoBehaviour
{
    public static AdViewTest instance;

    void Awake()
    {
        instance = this;
    }

    public void ShowBannerTop()
    {
        Debug.Log("FB banner at top");
    }

    public void ShowBannerBottom()
    {
        Debug.Log("FB banner at bottom");
    }

    public void Hidee()
    {
        Debug.Log("FB banner hidden");
    }
}

/// <summary>Facebook Audience Network's native ad scene script.</summary>
public class NativeAdScene : MonoBehaviour
{
    public static NativeAdScene instance;

    void Awake()
    {
        instance = this;
    }

    public void LoadAd()
    {
        Ad.Load("FB native ad");
    }

    public void OnDestroy()
    {
        Debug.Log("FB native ad removed");
    }
}

public static class UnityAdsHelper
{
    public static void ShowAd()
    {
        Debug.Log("Unity ad " + (Ad.Online ? "shown" : "not ready"));
    }

    public static void ShowBannerAd()
    {
        Debug.Log("Unity banner shown");
    }

    public static void Hidee()
    {
        Debug.Log("Unity banner hidden");
    }
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;

    void Awake()
    {
        instance = this;
    }

    public void LogScreen(string title)
    {
        Debug.Log("Analytics screen: " + title);
    }
}
