/*
 * Test menu drawn with immediate-mode GUI on every OnGUI call, with 500x70 buttons stacked at
 * 75-pixel steps. The provider buttons appear only in the "Test" scene, and each calls one network
 * directly without the isAdsoff check used by AddsCalling. The banner and Next buttons appear in
 * every scene.
 */
using UnityEngine;
using ChartboostSDK;
using GoogleMobileAds.Api;
using UnityEngine.Monetization;

public class admobdemo : MonoBehaviour
{
    void OnGUI()
    {

        if (Application.loadedLevelName == "Test")
        {


            if (GUI.Button(new Rect(0, 0, 500, 70), "GA"))
            {
                GoogleAnalyticsV4.instance.LogScreen(Application.loadedLevelName);

            }
            if (GUI.Button(new Rect(0, 75, 500, 70), "AdmobInit"))
            {
                AdmobScript.instance.showInterstitial();

            }


            if (GUI.Button(new Rect(0, 150, 500, 70), "FBInit"))
            {
                InterstitialAdTest.instance.ShowInterstitial();
            }

			if (GUI.Button(new Rect(0, 225, 500, 70), "Unity"))
			{
				UnityAdsHelper.ShowAd();
			}

			if (GUI.Button(new Rect(0, 300, 500, 70), "CB"))
			{
				Chartboost.showInterstitial(CBLocation.Default);
			}

			if (GUI.Button(new Rect(0, 375, 500, 70), "Applovin"))
			{
				// Uses the rewarded interstitial when it is ready. Otherwise it shows a plain
				// interstitial and requests a rewarded one, so a later press can use it.
				if (AppLovin.IsIncentInterstitialReady())
				{
					AppLovin.ShowRewardedInterstitial();
				}
				else
				{ 
					AppLovin.ShowInterstitial();
					AppLovin.LoadRewardedInterstitial();
				
				}

			}
			if (GUI.Button(new Rect(0, 450, 500, 70), "IS"))
			{
				// Rewarded video takes priority over the interstitial, and if neither is available
				// the press does nothing. Both branches request a new interstitial after showing.
				if (IronSource.Agent.isRewardedVideoAvailable())
				{
					IronSource.Agent.showRewardedVideo();
					IronSource.Agent.loadInterstitial();
				}
				  else if (IronSource.Agent.isInterstitialReady())
				{
					IronSource.Agent.showInterstitial();
					IronSource.Agent.loadInterstitial();
				}

			}






		}


		if (GUI.Button(new Rect(0, 525, 500, 70), "ShowBanners"))
		{

			AdmobScript.BannerTR();
			AdViewTest.instance.ShowBannerBottom();

			UnityAdsHelper.ShowBannerAd();

		}
		if (GUI.Button(new Rect(0, 600, 500,70), "HideBanners"))
		{

			AdmobScript.Hidee(); //Admob
			AdViewTest.instance.Hidee();//Fb
			UnityAdsHelper.Hidee();//Unity

		}

		if (GUI.Button(new Rect(0, 675, 500, 70), "Next"))
		{
	


			// Cycles NativeAdScene to Test to RewardedVideoAdScene and back, matching on the scene
			// name. In any other scene the press does nothing.
			if (Application.loadedLevelName == "NativeAdScene")
			{
				Application.LoadLevel("Test");
			}
			else if (Application.loadedLevelName == "Test")
			{
				Application.LoadLevel("RewardedVideoAdScene");
			}
			else if (Application.loadedLevelName == "RewardedVideoAdScene")
			{
				Application.LoadLevel("NativeAdScene");
			}

		}

	}
}
