/*
 * Persistent MonoBehaviour that starts the ad networks and exposes public parameterless methods,
 * the shape Unity UI events can bind to. The banner methods forward to AdmobScript's
 * position-specific calls. The other methods each end in AddsCalling.Play, so they share its
 * alternating interstitial rotation.
 */
using UnityEngine;
using ChartboostSDK;
using GoogleMobileAds.Api;
using UnityEngine.Monetization;

public class Adds : MonoBehaviour
{

	void Start()
	{


		// Keeps this object across scene loads, so the initialization below is not repeated by
		// this object when a scene changes.
		DontDestroyOnLoad(gameObject);

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
        
		Chartboost.cacheInterstitial(CBLocation.Default);
		AdmobScript.instance.initAdmob();
		AppLovin.InitializeSdk();
		AppLovin.PreloadInterstitial();
		AppLovin.HasPreloadedInterstitial();
		AppLovin.LoadRewardedInterstitial();
		// The IronSource agent is initialized with the app key before the interstitial request on
		// the next line.
		IronSource.Agent.init(AddIds.Appkey);
		IronSource.Agent.loadInterstitial();






	}

	public void BannerTopLeft()
	{

		AdmobScript.BannerTL();

	}
	public void BannerTopRight()
	{

		AdmobScript.BannerTR();

	}
	public void BannerTopCenter()
	{

		AdmobScript.BannerTC();

	}
	public void BannerBottomLeft()
	{

		AdmobScript.BannerBL();

	}
	public void BannerBottomRight()
	{

		AdmobScript.BannerBR();
	}
	public void BannerBottomCenter()
	{

		
		AdmobScript.BannerBC();
	}

	public void HideAdmobBannerAd()
	{

		     

	    AdmobScript.Hidee();

		AddsCalling.RewardedVideo();
	}

	public void ShowAdmobInterstitialAd()
	{
		
		AddsCalling.Play();

	}

	public void LogGoogleAnalytics()
	{
		AddsCalling.Level();
	}

	public void ShowChartboost()
	{
		AddsCalling.Pause();
	}

	public void ShowUnityAd()
	{
		AddsCalling.LevelFailed();
	}

	public void AdmobReward()
	{

		AddsCalling.LevelCompleted();
	}

}
