// Stand-in for the Chartboost ad plug-in's Android bridge (an ad service, not rebuilt): no ad is ever
// fetched or shown. Each call prints what was asked; showing an interstitial raises the plug-in's events.
using System;

public static class ChartBoostAndroid
{
	static bool interstitialCached;

	public static void init(string appId, string appSignature) => Console.WriteLine("[ads] init " + appId);

	public static void cacheInterstitial()
	{
		Console.WriteLine("[ads] cache interstitial");
		interstitialCached = true;
	}

	/// <summary>Shows and finishes the interstitial cached since the last show, else reports a failed load.</summary>
	public static void showInterstitial()
	{
		Console.WriteLine("[ads] show interstitial");
		ChartBoostAndroidManager.Raise(interstitialCached);
		interstitialCached = false;
	}

	public static void cacheMoreApps() => Console.WriteLine("[ads] cache more apps");
	public static void showMoreApps() => Console.WriteLine("[ads] show more apps");
}

public static class ChartBoostAndroidManager
{
	public static event Action<string> didShowInterstitialEvent;
	public static event Action<string> didFinishInterstitialEvent;
	public static event Action<string> didFailToLoadInterstitialEvent;

	internal static void Raise(bool cached)
	{
		if (cached)
		{
			didShowInterstitialEvent?.Invoke("Default");
			didFinishInterstitialEvent?.Invoke("Default");
		}
		else
			didFailToLoadInterstitialEvent?.Invoke("Default");
	}
}
