/*
 * Initializes the Chartboost Android plugin at start with the Android app id and signature, then
 * pre-caches an interstitial and the more-apps page. ShowMoreGames caches that page again and
 * shows it.
 */
using UnityEngine;

public class MyChartboostManager : MonoBehaviour 
{
	static string chartboost_ios_app_id		= "YOUR_CHARTBOOST_IOS_APP_ID";
	static string chartboost_ios_app_signature = "YOUR_CHARTBOOST_IOS_APP_SIGNATURE";
	
	static string chartboost_android_app_id = "YOUR_CHARTBOOST_ANDROID_APP_ID";
	static string chartboost_android_app_signature = "YOUR_CHARTBOOST_ANDROID_APP_SIGNATURE";
	
	// Use this for initialization
	void Start () 
	{	
		ChartBoostAndroid.init( chartboost_android_app_id, chartboost_android_app_signature );
		ChartBoostAndroid.cacheInterstitial();
		ChartBoostAndroid.cacheMoreApps();
	}
	
	void ShowMoreGames()
	{
		ChartBoostAndroid.cacheMoreApps();
		ChartBoostAndroid.showMoreApps();
	}
}
