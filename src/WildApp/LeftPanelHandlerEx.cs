/*
 * In Normal mode, builds the details box under the left panel from the "BaseApp/DetailsBox"
 * prefab. It gives the box the WildApp details handler, places it at (140, 75, 0) and hides it. In
 * either AR mode the panel object is destroyed instead.
 */
using UnityEngine;

using CNDataStructure;
using CNUtilities;
using GartaLin;

namespace WildApp
{
    public class LeftPanelHandlerEx : LeftPanelHandler
    {
		protected override void Awake()
		{
			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
                detailsBoxObj = UIUtilities.UICreation(GartaLinUtilities.LeftPanelObj, "BaseApp/DetailsBox");

				detailsBoxObj.AddComponent<DetailsBoxHandlerEx>();

				detailsBoxObj.transform.localPosition = new Vector3(140, 75, 0);
				detailsBoxObj.SetActive(false);
			}
			else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
                Destroy(gameObject);
			}
			else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
                Destroy(gameObject);
			}
			else
			{
				Debug.LogError("");
			}
		}
    }
}
