/*
 * Drives the ad layer through scene loads, messages and button clicks, then checks what it wrote
 * to the test log and to PlayerPrefs. Most tests open the Test scene and wrap each command in
 * After, so each assertion sees only the lines that command produced. Two pieces of state outlive
 * a single call. The "LevelCompleted" pref makes successive interstitial requests alternate
 * between FB and AdMob, and the "Ads" object survives scene loads.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
    /// <summary>The log written since the last ClearLog, after the command.</summary>
    string After(params string[] lines)
    {
        // Clearing first means the returned log holds only the lines these commands wrote. Tests
        // that read Log directly later still see everything since this clear.
        ClearLog();
        Do(lines);
        return Log;
    }

    void Open(string scene)
    {
        Engine.Load(scene);
        // The short wait gives the freshly loaded scene some frames before the test sends it
        // commands.
        Do("wait 0.1");
    }

    [Fact]
    public void AdsObjectStartsTheNetworksOnceAndLivesThroughSceneLoads()
    {
        // PAK is set to 1 before the splash scene so that the check below can show that start-up
        // resets it to 0.
        PlayerPrefs.SetInt("PAK", 1);
        Open("Splash");
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Contains("Chartboost interstitial at Default loaded", Log);
        Assert.Contains("AdMob interstitial loaded", Log);
        Assert.Contains("AppLovin initialised", Log);
        Assert.Contains("AppLovin interstitial loaded", Log);
        Assert.Contains("AppLovin rewarded interstitial loaded", Log);
        Assert.Contains("ironSource initialised with app key " + AddIds.Appkey, Log);
        Assert.Contains("ironSource interstitial loaded", Log);
        Assert.Equal(0, PlayerPrefs.GetInt("PAK"));
        // The instance is kept so the test can show that loading LevelSelection reuses it instead
        // of creating a second one.
        AdmobScript first = AdmobScript.instance;
        Do("wait 2", "click Play", "wait 2");
        Assert.Equal("LevelSelection", Scene);
        Assert.Same(first, AdmobScript.instance);
        Assert.Single(Engine.Objects, o => o.name == "Ads");
        // The network start-up line appears once after two scenes, so it does not run again when a
        // later scene loads.
        Assert.Equal(1, Count("AppLovin initialised"));
    }

    [Theory]
    [InlineData("ShowAdmobInterstitialAd")]
    [InlineData("LogGoogleAnalytics")]
    [InlineData("ShowChartboost")]
    [InlineData("ShowUnityAd")]
    [InlineData("AdmobReward")]
    public void AdsHooksShowTheAlternatingInterstitial(string hook)
    {
        Open("Test");
        // On a fresh Test scene the first call shows FB's interstitial and the second shows
        // AdMob's. Every listed hook therefore goes through the same alternation.
        Assert.Contains("FB interstitial shown", After("send Ads " + hook));
        Assert.Contains("AdMob interstitial shown", After("send Ads " + hook));
    }

    /// <summary>Nonzero isAdsoff shows nothing; LevelCompleted 0 shows FB's, 1 AdMob's, others nothing.</summary>
    [Theory]
    [InlineData(1, 0, null, 0)]
    [InlineData(0, 0, "FB interstitial shown", 1)]
    [InlineData(0, 1, "AdMob interstitial shown", 0)]
    [InlineData(0, 2, null, 2)]
    public void PlayFollowsIsAdsoffAndTheLevelCompletedToggle(int adsOff, int toggle, string shown, int toggleAfter)
    {
        Open("Test");
        PlayerPrefs.SetInt("isAdsoff", adsOff);
        PlayerPrefs.SetInt("LevelCompleted", toggle);
        string log = After("send AddsCalling RewardedVideo");
        // Row (1, 0) leaves the toggle at 0, so the isAdsoff check happens before the toggle
        // flips. Row (0, 2) shows nothing and leaves the 2 in place.
        Assert.Equal(toggleAfter, PlayerPrefs.GetInt("LevelCompleted"));
        // A null expectation forbids any line with "interstitial" in it, so even a load line would
        // fail the row.
        if (shown == null)
            Assert.DoesNotContain("interstitial", log);
        else
            Assert.Contains(shown, log);
    }

    [Fact]
    public void AlternationCarriesOverARestart()
    {
        Open("Test");
        Do("send AddsCalling Play");
        // The first Play showed FB and flipped the pref, so after the restart the next call shows
        // AdMob.
        Restart();
        Open("Test");
        Assert.Contains("AdMob interstitial shown", After("send AddsCalling Play"));
    }

    [Fact]
    public void AdmobInterstitialIsShownAndRequestedAgainOrFallsBackToFb()
    {
        Open("Test");
        string log = After("send Ads showInterstitial", "wait 0.1");
        Assert.Contains("AdMob interstitial shown", log);
        Assert.Contains("FB interstitial loaded", log);
        // A show requests fresh FB and AdMob ads, and both loads finish within the 0.1 s wait.
        Assert.Contains("AdMob interstitial loaded", log);
        // With the network off, the reload after this show fails, so the next call has no AdMob ad
        // and falls back to FB, which is not ready either.
        Do("net off", "send Ads showInterstitial", "wait 0.1");
        Assert.Contains("OnAdFailedToLoad() was fired", Log);
        log = After("send Ads showInterstitial");
        Assert.DoesNotContain("AdMob interstitial shown", log);
        Assert.Contains("FB interstitial not ready", log);
    }

    [Theory]
    [InlineData("BannerTopLeft", "SmartBanner", "TopLeft")]
    [InlineData("BannerTopRight", "Banner", "TopRight")]
    [InlineData("BannerTopCenter", "SmartBanner", "Top")]
    [InlineData("BannerBottomLeft", "SmartBanner", "BottomLeft")]
    [InlineData("BannerBottomRight", "SmartBanner", "BottomRight")]
    [InlineData("BannerBottomCenter", "SmartBanner", "Bottom")]
    public void BannersShowAtTheirPlaceAfterHidingTheOneBefore(string method, string size, string position)
    {
        Open("Test");
        Assert.DoesNotContain("hidden", After("send Ads " + method));
        // Only the top-right banner uses the Banner size; every other placement uses SmartBanner.
        Assert.Contains("AdMob banner (" + size + ") shown at " + position, Log);
        string log = After("send Ads BannerTopRight");
        // IndexOf returns -1 for a missing line, which would pass this ordering check. The next
        // assertion therefore checks separately that the hide line is present.
        Assert.True(log.IndexOf("AdMob banner at " + position + " hidden") < log.IndexOf("AdMob banner (Banner) shown at TopRight"));
        Assert.Contains("AdMob banner at " + position + " hidden", log);
    }

    [Fact]
    public void HideAdmobBannerHidesItOnceAndAsksForAnInterstitial()
    {
        Open("Test");
        Do("send Ads BannerBottomLeft");
        string log = After("send Ads HideAdmobBannerAd");
        Assert.Contains("AdMob banner at BottomLeft hidden", log);
        Assert.Contains("FB interstitial shown", log);
        // No banner is left to hide, yet the call still asks for an interstitial, and the
        // alternation has moved on to AdMob.
        log = After("send Ads HideAdmobBannerAd");
        Assert.DoesNotContain("hidden", log);
        Assert.Contains("AdMob interstitial shown", log);
    }

    [Fact]
    public void RewardedVideoIsShownOnlyOnceLoaded()
    {
        Open("Test");
        Assert.Contains("Reward based video ad is not ready yet.", After("send Ads ShowRewardBasedVideo"));
        // The request completes within this command, so the very next show succeeds.
        Do("send Ads RequestRewardBasedVideo");
        Assert.Contains("AdMob rewarded video shown", After("send Ads ShowRewardBasedVideo"));
    }

    [Theory]
    [InlineData("LoadFbInterstitial", "FB interstitial loaded")]
    [InlineData("BannerAtTop", "FB banner at top")]
    [InlineData("BannerAtBottom", "FB banner at bottom")]
    [InlineData("ShowFbNative", "FB native ad loaded")]
    [InlineData("HideFbNative", "FB native ad removed")]
    public void FbCallsAreSkippedWhileAdsAreOff(string method, string line)
    {
        Open("Test");
        Assert.Contains(line, After("send AddsCalling " + method));
        PlayerPrefs.SetInt("isAdsoff", 1);
        Assert.DoesNotContain(line, After("send AddsCalling " + method));
    }

    [Fact]
    public void BannerAdsHidesTheBannersBeforeThenShowsTheThree()
    {
        Open("Test");
        Do("send AddsCalling BannerAds");
        string log = After("send AddsCalling BannerAds");
        string[] lines = { "AdMob banner at TopRight hidden", "FB banner hidden", "Unity banner hidden", "AdMob banner (Banner) shown at TopRight", "FB banner at top", "Unity banner shown" };
        // Sorting by first position and dropping missing lines gives back the expected array only
        // when all six lines are present and in this order. The hides of the previous call must
        // come before the three new banners.
        Assert.Equal(lines, lines.OrderBy(l => log.IndexOf(l)).Where(l => log.Contains(l)));
    }

    [Fact]
    public void TestPanelShowsEachNetworksAd()
    {
        Open("Test");
        // The GA button logs the current scene's name as the analytics screen.
        Assert.Contains("Analytics screen: Test", After("click GA"));
        Assert.Contains("AdMob interstitial shown", After("click AdmobInit"));
        Assert.Contains("FB interstitial shown", After("click FBInit"));
        Assert.Contains("Unity ad shown", After("click Unity"));
        Assert.Contains("Chartboost interstitial at Default shown", After("click CB"));
    }

    [Fact]
    public void TestPanelApplovinPrefersTheRewardedInterstitial()
    {
        Open("Test");
        Assert.Contains("AppLovin rewarded interstitial shown", After("click Applovin"));
        // The rewarded interstitial was used by the first click, so the second click falls back to
        // the plain one and reloads the rewarded ad.
        string log = After("click Applovin");
        Assert.Contains("AppLovin interstitial shown", log);
        Assert.Contains("AppLovin rewarded interstitial loaded", log);
    }

    [Fact]
    public void TestPanelIronSourcePrefersTheRewardedVideoThenTheInterstitial()
    {
        Open("Test");
        string log = After("click IS");
        Assert.Contains("ironSource rewarded video shown", log);
        Assert.Contains("ironSource interstitial loaded", log);
        // With the network off, the click shows the interstitial loaded earlier, but the reload of
        // that interstitial fails.
        log = After("net off", "click IS");
        Assert.Contains("ironSource interstitial shown", log);
        Assert.Contains("ironSource interstitial failed to load", log);
        // Neither ad is loaded now, so the click writes no ironSource line at all.
        Assert.DoesNotContain("ironSource", After("click IS"));
    }

    [Fact]
    public void TestPanelBannersWorkInEverySceneAndNextCyclesTheThreeScenes()
    {
        Open("Test");
        Do("click Next", "wait 0.1");
        Assert.Equal("RewardedVideoAdScene", Scene);
        // In RewardedVideoAdScene the GA button logs nothing, while the banner buttons still work.
        string log = After("click GA", "click ShowBanners");
        Assert.DoesNotContain("Analytics", log);
        Assert.Contains("AdMob banner (Banner) shown at TopRight", log);
        Assert.Contains("FB banner at bottom", log);
        Assert.Contains("Unity banner shown", log);
        log = After("click HideBanners");
        Assert.Contains("AdMob banner at TopRight hidden", log);
        Assert.Contains("FB banner hidden", log);
        Assert.Contains("Unity banner hidden", log);
        Do("click Next", "wait 0.1");
        Assert.Equal("NativeAdScene", Scene);
        Do("click Next", "wait 0.1");
        // Next cycles through three scenes and returns to Test after the third press.
        Assert.Equal("Test", Scene);
    }
}
