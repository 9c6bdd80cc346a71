/*
 * Creates the details box in Normal mode and removes the left panel in the AR modes. The base
 * Awake is not called.
 */
namespace DomesticApp
{
	using UnityEngine;
	using GartaLin;

	public class LeftPanelHandlerEx : LeftPanelHandler
	{
		protected override void Awake ()
		{
			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				// Instantiates the shared details-box prefab under the left panel and attaches the
				// Domestic handler, which supplies names and sprites.
				detailsBoxObj = UIUtilities.UICreation(GartaLinUtilities.LeftPanelObj, "BaseApp/DetailsBox");
				detailsBoxObj.AddComponent<DetailsBoxHandlerEx>();
				detailsBoxObj.transform.localPosition = new Vector3(140, 75);

				// The box starts hidden.
				detailsBoxObj.SetActive(false);
			} // if - GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
				Destroy(gameObject);
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode || GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARUserDefined)
			{
				Destroy(gameObject);
			}
			else
			{
				Debug.LogError(string.Empty);
			}
		}
	}
}
