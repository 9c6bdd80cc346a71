/*
 * In Normal mode, Awake creates the details box under the left panel with a DetailsBoxHandlerEx,
 * places it at (140, 75, 0) and hides it. In any AR mode, the panel's GameObject is destroyed. The
 * base Awake is not called.
 */
using UnityEngine;

using GartaLin;

namespace InsectsApp
{
	public class LeftPanelHandlerEx : LeftPanelHandler
	{
		
		public LeftPanelHandlerEx() : base() 
		{
		
		}
		
		protected override void Awake()
		{
			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				detailsBoxObj = UIUtilities.UICreation(GartaLinUtilities.LeftPanelObj, "BaseApp/DetailsBox");
				detailsBoxObj.AddComponent<DetailsBoxHandlerEx>();
				detailsBoxObj.transform.localPosition = new Vector3(140, 75, 0);
				detailsBoxObj.SetActive(false);
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
				Destroy(gameObject);
			}
			else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode || GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARUserDefined)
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
