/*
 * Static entry points that decide whether an ad is shown and which one, with PlayerPrefs as their
 * only shared state. The "isAdsoff" key gates every method except BannerAds, and any nonzero value
 * suppresses ads. Play alternates between two interstitial providers through the "LevelCompleted"
 * key. The game-event methods all just call Play, so every event advances the same rotation. The
 * remaining methods forward to the banner, native and interstitial helpers through their static
 * instance fields.
 */
using UnityEngine;

public class AddsCalling : MonoBehaviour
{
    /// <summary>
    /// ////////        APPs CALLS /////////////////
    /// </summary>


    //  Play and level complete

    public static void Play()
    {

        // GetInt returns 0 for a key that was never set, so ads are on by default.
        if (PlayerPrefs.GetInt("isAdsoff") == 0)
        {
              // Example: the first call reads 0, shows the InterstitialAdTest ad and stores 1. The
              // next call reads 1, shows the AdmobScript interstitial and stores 0. Any other
              // stored value shows nothing.
              if (PlayerPrefs.GetInt("LevelCompleted") == 0)
            {
               
                InterstitialAdTest.instance.ShowInterstitial();
                PlayerPrefs.SetInt("LevelCompleted", 1);

            }
            else if (PlayerPrefs.GetInt("LevelCompleted") == 1)
            {
                AdmobScript.instance.showInterstitial();
                PlayerPrefs.SetInt("LevelCompleted", 0);

            }
        }





    }
    public static void Level()
    {

        Play();

    }
    public static void Pause()
    {

        Play();

    }
    public static void LevelFailed()
    {

        Play();

    }

    public static void LevelCompleted()
    {

        Play();

    }

    public static void RewardedVideo()
    {


        Play();


    }




    ///////////////////////////////
    ///OTHER CALLS
    ///////////////////////////////////


    public static void LoadFbInterstitial()
    {
        if (PlayerPrefs.GetInt("isAdsoff") == 0)
        {
            InterstitialAdTest.instance.LoadInterstitial();
        }
    }

    /////////////////////////
    ///Fb Banner AB
    /////////////////////////

    public static void BannerAtTop()
    {
        if (PlayerPrefs.GetInt("isAdsoff") == 0)
        {
            AdViewTest.instance.ShowBannerTop();

        }


    }

    public static void BannerAtBottom()
    {
        if (PlayerPrefs.GetInt("isAdsoff") == 0)
        {
            AdViewTest.instance.ShowBannerBottom();

        }

    }

    ////////////////////
    //Facebook Native 
    ////////////////

    public static void ShowFbNative()
    {

        if (PlayerPrefs.GetInt("isAdsoff") == 0)
        {
            NativeAdScene.instance.LoadAd();
        }

    }

    public static void HideFbNative()
    {

        if (PlayerPrefs.GetInt("isAdsoff") == 0)
        {
            NativeAdScene.instance.OnDestroy();
        }
    }

    // /////////////////////////////////////////////
    // ////////AB of AdmobBanner and Unity Banner
    // /////////////////////////////////




    public static void BannerAds()
    {
        // Hides all three banner sources before showing each one again, so the result does not
        // depend on which banners were visible. This method does not read isAdsoff.
        AdmobScript.Hidee();
        AdViewTest.instance.Hidee();
        UnityAdsHelper.Hidee();
        AdmobScript.BannerTR();
        AdViewTest.instance.ShowBannerTop();
        UnityAdsHelper.ShowBannerAd();


    }



}
