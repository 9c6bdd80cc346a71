using UnityEngine;

namespace GartaLin
{
	/// <summary>
	/// Asks the ad service for the ads that this product's Ads settings call for.
	/// </summary>
	public class AdsHandler
	{
		#region Ads
		public void ShowAds()
		{
			Debug.LogWarning("AdsHandler.ShowAds(), product:" + GartaLinConfig.ProductName);
			
			if(ProductConfigXmlParser.IsShowBanner())
			{
				AdsService.ShowBanner(ProductConfigXmlParser.GetBannerRate());
			}
			
			if(ProductConfigXmlParser.IsShowInterstitial())
			{
				AdsService.ShowInterstitial(ProductConfigXmlParser.GetInterstitialRate());
			}
		}
		#endregion Ads
	}
}
