// Stand-in for the ads manager, an ad service that is not rebuilt here: banner and interstitial
// calls print a line, and one rewarded video is loaded, which plays through once.
using System;

public static class AdsManagerKG
{
	public static bool rewardedVideoAvailability;
	public static bool rewardedVideoCallBackReturned;
	public static bool rewardedVideoCompleted;
	static bool rewardedVideoLoaded = true;

	public static void ShowBanner ()
	{
		Console.WriteLine ("ad: banner shown");
	}

	public static void HideBanner ()
	{
		Console.WriteLine ("ad: banner hidden");
	}

	public static void ShowVideoInterstitial ()
	{
		Console.WriteLine ("ad: video interstitial");
	}

	public static void ShowStaticInterstitial ()
	{
		Console.WriteLine ("ad: static interstitial");
	}

	public static void CheckRewardedVideoInterstitialAvailablity ()
	{
		rewardedVideoAvailability = rewardedVideoLoaded;
	}

	public static void ShowRewardedVideoInterstitial ()
	{
		Console.WriteLine ("ad: rewarded video played");
		rewardedVideoLoaded = false;
		rewardedVideoCompleted = true;
		rewardedVideoCallBackReturned = true;
	}
}
