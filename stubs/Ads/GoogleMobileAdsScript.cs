// Stand-in for Google Mobile Ads: GoogleMobileAdsScript, whose banner calls only log.
using UnityEngine;

/// <summary>No banner is fetched or drawn; each call is one log line.</summary>
public static class GoogleMobileAdsScript
{
	public static void ShowBanner()
	{
		Debug.Log("Ads: would show banner");
	}

	public static void HideBanner()
	{
		Debug.Log("Ads: would hide banner");
	}
}
