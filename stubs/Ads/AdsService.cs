// Stand-in for Google Mobile Ads: AdsService, which only logs the ads it would show.
using UnityEngine;

/// <summary>No ad is shown or fetched; each request is one log line.</summary>
public static class AdsService
{
	public static void ShowBanner(int rate)
	{
		Debug.Log("Ads: would show banner, rate " + rate);
	}

	public static void ShowInterstitial(int rate)
	{
		Debug.Log("Ads: would show interstitial, rate " + rate);
	}
}
