/*
 * Sets up the app's root scene according to the run mode. Awake turns fog on only in Normal mode.
 * In PostAwake, each AR mode adds a screenshot component and instantiates its own Vuforia prefab,
 * which is registered as GartaLinUtilities.Vuforia_Root. An unknown mode only logs an error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using PictureBook;

using GartaLin;

namespace InsectsApp
{
	public class InsectsAppHandler : GartaLinHandler
	{

		public InsectsAppHandler() : base() 
		{
		
		}

		protected override void Awake()
		{
			base.Awake();

			// Fog is cleared first so that every mode except Normal ends up without fog. Normal
			// then enables it with density 0.002.
			RenderSettings.fog = false;
			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				RenderSettings.fog = true;
				RenderSettings.fogDensity = 0.002f;
			}
		}

		protected override IEnumerator PostAwake()
		{
			if(Debug.isDebugBuild)
			{
				// In debug builds only, waits frame by frame until language parsing reports phase
				// 3 before doing the mode setup.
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
				gameObject.AddComponent<ScreenShotEx>();
				GameObject vuforiaRoot	= UIUtilities.UICreation(gameObject, "InsectsApp/Vuforia/FrameMarkers/Vuforia_FrameMarkers");
				vuforiaRoot.name = "Vuforia_FrameMarkers";
				GartaLinUtilities.Vuforia_Root = vuforiaRoot;
				// Moves the UI root 1000 units up. The user-defined target branch below leaves the
				// UI root where it is.
				GartaLinUtilities.UIRootObj.transform.localPosition = new Vector3(0.0f, 1000.0f, 0.0f);
			}
			else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
				gameObject.AddComponent<ScreenShotEx>();
				GameObject vuforiaRoot	= UIUtilities.UICreation(gameObject, "InsectsApp/Vuforia/ImageTarget/Vuforia_ImageTarget");
				vuforiaRoot.name = "Vuforia_ImageTarget";
				GartaLinUtilities.Vuforia_Root = vuforiaRoot;
				GartaLinUtilities.UIRootObj.transform.localPosition = new Vector3(0.0f, 1000.0f, 0.0f);
			}
			else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARUserDefined)
			{
				gameObject.AddComponent<ScreenShotEx>();
				GameObject vuforiaRoot	= UIUtilities.UICreation(gameObject, "InsectsApp/UserDefinedTargets/Vuforia_UserDefinedTargets");
				vuforiaRoot.name = "Vuforia_UserDefinedTargets";
				GartaLinUtilities.Vuforia_Root = vuforiaRoot;
			}
			else
			{
				Debug.LogError("Unhandled GartaLinConfig.appRunMode:" + GartaLinConfig.appRunMode);
			}

			yield return null;
		}
	}
}
