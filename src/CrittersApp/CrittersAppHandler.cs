/*
 * Sets up the scene for the run mode once awake: Normal mode changes nothing, while both AR modes
 * add screenshot support, create their Vuforia prefab under this object as
 * GartaLinUtilities.Vuforia_Root and move the UI root 1000 units up.
 */
using UnityEngine;
using System.Collections;
using GartaLin;

namespace CrittersApp
{
	/// <summary>
	/// Builds the Vuforia root that matches the run mode; the AR modes move the 2D UI root out of view.
	/// </summary>
	public class CrittersAppHandler : GartaLinHandler
	{
		protected override IEnumerator PostAwake()
		{
			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
				gameObject.AddComponent<ScreenShotEx>();
				
				GameObject vuforia_frameMarkers = UIUtilities.UICreation(gameObject, "CrittersApp/Vuforia/FrameMarkers/Vuforia_FrameMarkers");
				// A fixed name, whatever name UICreation gives the created object.
				vuforia_frameMarkers.name = "Vuforia_FrameMarkers";
				GartaLinUtilities.Vuforia_Root = vuforia_frameMarkers;
				
				GartaLinUtilities.UIRootObj.transform.localPosition = new Vector3(0, 1000, 0);
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
				gameObject.AddComponent<ScreenShotEx>();
				
				GameObject vuforia_imageTarget = UIUtilities.UICreation(gameObject, "CrittersApp/Vuforia/ImageTarget/Vuforia_ImageTarget");
				vuforia_imageTarget.name = "Vuforia_ImageTarget";
				GartaLinUtilities.Vuforia_Root = vuforia_imageTarget;
				
				GartaLinUtilities.UIRootObj.transform.localPosition = new Vector3(0, 1000, 0);
			}
			else
			{
				// Any other mode only logs; no Vuforia root is set.
				Debug.LogError("Unhandled GartaLinConfig.appRunMode:" + GartaLinConfig.appRunMode);
			}
			
			// The coroutine ends one frame after the setup.
			yield return null;
		}
	}
}
