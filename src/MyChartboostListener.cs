/*
 * Tracks whether a Chartboost interstitial is in progress through the public isAdsing flag. The
 * food controller sets the flag before requesting an ad, and this listener clears it when the
 * Android manager reports that the interstitial finished, failed to load or was shown.
 */
using UnityEngine;

public class MyChartboostListener : MonoBehaviour 
{
	/// <summary>
	/// Any of the three handlers resets this, so an ad merely being shown already clears it.
	/// </summary>
	public bool isAdsing;
	// Use this for initialization
	void Start () 
	{
		isAdsing = false;
	}
	
	/// <summary>
	/// Subscribes while enabled and unsubscribes in OnDisable, so the static events do not keep
	/// calling a disabled or destroyed listener.
	/// </summary>
	void OnEnable()
	{
		ChartBoostAndroidManager.didFinishInterstitialEvent += didFinishInterstitialEvent;
		ChartBoostAndroidManager.didFailToLoadInterstitialEvent += didFailToLoadInterstitialEvent;
		ChartBoostAndroidManager.didShowInterstitialEvent += didShowInterstitialEvent;
	}

	
	void OnDisable()
	{
		// remove all the event handlers
		ChartBoostAndroidManager.didFinishInterstitialEvent -= didFinishInterstitialEvent;
		ChartBoostAndroidManager.didFailToLoadInterstitialEvent -= didFailToLoadInterstitialEvent;
		ChartBoostAndroidManager.didShowInterstitialEvent -= didShowInterstitialEvent;
	}
	
	
	void didFinishInterstitialEvent( string param )
	{
		Debug.Log( "didFinishInterstitialEvent: " + param );
		isAdsing = false;
	}
	
	
	void didFailToLoadInterstitialEvent( string location )
	{
		Debug.Log( "didFailToLoadInterstitialEvent: " + location );
		isAdsing = false;
	}
	
	void didShowInterstitialEvent( string location )
	{
		Debug.Log( "didShowInterstitialEvent: " + location );
		isAdsing = false;
	}
	
}
