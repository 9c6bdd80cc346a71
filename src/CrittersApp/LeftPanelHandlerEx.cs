/*
 * In Normal run mode, creates the details box under the left panel, attaches DetailsBoxHandlerEx,
 * places it at a fixed local position and hides it. In either AR mode the panel destroys itself,
 * and any other mode only logs an error.
 */
using UnityEngine;

using GartaLin;

namespace CrittersApp
{
	public class LeftPanelHandlerEx : LeftPanelHandler
	{
		protected override void Awake()
		{
			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				detailsBoxObj = GartaLinUtilities.LeftPanelObj.UICreation("BaseApp/DetailsBox");
				detailsBoxObj.AddComponent<DetailsBoxHandlerEx>();
				detailsBoxObj.transform.localPosition = new Vector3(140f, 75f, 0f);
				detailsBoxObj.SetActive(false);
			}
			else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
				Destroy(this.gameObject);
			}
			else if  (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
				Destroy(this.gameObject);
			}
			else
			{
				Debug.LogError(string.Empty);
			}
		}//Awake
	}
}
