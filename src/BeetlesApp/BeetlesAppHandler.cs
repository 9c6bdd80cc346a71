/*
 * Sets up the scene for the current run mode. Awake calls the base Awake and then turns fog on,
 * with density 0.002, only in Normal mode. PostAwake does nothing more for Normal mode. For each
 * of the three AR modes it adds a ScreenShotEx component, instantiates that mode's Vuforia prefab
 * under this object, renames it and publishes it as GartaLinUtilities.Vuforia_Root. Any other mode
 * only logs an error.
 */
using UnityEngine;
using System.Collections;
using GartaLin;

namespace BeetlesApp
{
	public class BeetlesAppHandler : GartaLinHandler 
{
	protected override void Awake()
	{
		base.Awake();
		// Fog is switched off first, so every mode except Normal ends up without fog.
		RenderSettings.fog = false;
		
		if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
		{
			RenderSettings.fog = true;
			RenderSettings.fogDensity = 0.002f;
		}
	}
	
	protected override IEnumerator PostAwake()
	{
		if(Debug.isDebugBuild == true)
		{
			// In debug builds nothing mode-specific is built until LanguageXmlParser reports phase
			// 3; the check is repeated once per frame.
			while(LanguageXmlParser.ParsingPhase != 3)
			{
				yield return null;
			}
		}
		
		if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
		{
		}
		else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
		{
			gameObject.AddComponent<GartaLin.ScreenShotEx>();
			
			GameObject vuforia_frameMarkers = UIUtilities.UICreation(gameObject, "BeetlesApp/Vuforia/FrameMarkers/Vuforia_FrameMarkers");
			vuforia_frameMarkers.name = "Vuforia_FrameMarkers";
			GartaLinUtilities.Vuforia_Root = vuforia_frameMarkers;
			
			// Marker and image modes move the UI root 1000 units up. The user-defined-target
			// branch leaves it where it is.
			GartaLinUtilities.UIRootObj.transform.localPosition = new Vector3(0, 1000, 0);
		}
		else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
		{
			gameObject.AddComponent<GartaLin.ScreenShotEx>();
			
			GameObject vuforia_imageTarget = UIUtilities.UICreation(gameObject, "BeetlesApp/Vuforia/ImageTarget/Vuforia_ImageTarget");
			vuforia_imageTarget.name = "Vuforia_ImageTarget";
			GartaLinUtilities.Vuforia_Root = vuforia_imageTarget;
			
			GartaLinUtilities.UIRootObj.transform.localPosition = new Vector3(0, 1000, 0);
		}
		else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARUserDefined)
		{
			gameObject.AddComponent<GartaLin.ScreenShotEx>();
			
			GameObject vuforia_udt = UIUtilities.UICreation(gameObject, "BeetlesApp/UserDefinedTargets/Vuforia_UserDefinedTargets");
			vuforia_udt.name = "Vuforia_UserDefinedTargets";
			GartaLinUtilities.Vuforia_Root = vuforia_udt;
		}
		else
		{
			UnityEngine.Debug.LogError("Unhandled GartaLinConfig.appRunMode:" + GartaLinConfig.appRunMode);
		}

		yield return null;
	}
}
}
