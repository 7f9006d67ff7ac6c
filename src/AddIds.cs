/*
 * Holds the ad network identifiers in static fields, so other scripts can read them without an
 * instance. Only Appkey is read in the shown code, by Adds.Start to initialize IronSource; the two
 * Chartboost values are compile-time constants.
 */
using UnityEngine;

public class AddIds : MonoBehaviour
{
    public static string AdmobBannerId = "YOUR_ADMOB_BANNER_ID";
    public static string FBBanner = "YOUR_FB_BANNER_PLACEMENT_ID";
    public static string AdmobInterstitialId = "YOUR_ADMOB_INTERSTITIAL_ID";
    public static string AdmobRewardedId = "YOUR_ADMOB_REWARDED_ID";
    public static string FBInit = "YOUR_FB_INTERSTITIAL_PLACEMENT_ID";
    public static string FBNative = "YOUR_FB_NATIVE_PLACEMENT_ID";
    public const string ChartbostApp = "YOUR_CHARTBOOST_APP_ID";
    public const string ChartboostSig = "YOUR_CHARTBOOST_APP_SIGNATURE";
    public static string UnityAdId = "YOUR_UNITY_GAME_ID";
    public static string Appkey = "YOUR_IRONSOURCE_APP_KEY";
}
