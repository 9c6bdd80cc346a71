/*
 * Configures the Birds app at startup. Awake turns fog on only in Normal mode. In debug builds
 * PostAwake first waits for the language parser, then loads the Vuforia prefab that fits the AR
 * run mode and registers it as GartaLinUtilities.Vuforia_Root.
 */
using UnityEngine;
using System.Collections;
using GartaLin;
using PictureBook;

namespace BirdsApp
{
	public class BirdsAppHandler : GartaLinHandler 
	{
		protected override void Awake()
		{
			base.Awake();

			RenderSettings.fog = false;
			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				RenderSettings.fog = true;
				RenderSettings.fogDensity = 0.002f;
			}
		}

		protected override IEnumerator PostAwake()
		{
			if (Debug.isDebugBuild)
			{
				// Only debug builds wait for LanguageXmlParser.ParsingPhase to reach 3; release
				// builds go straight on.
				while (LanguageXmlParser.ParsingPhase != 3)
				{
					yield return null;
				}
			}

			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				// nothing to do
			}
			else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
				// Each AR mode adds screenshot support and instantiates and names its prefab under
				// this object. Marker and image modes also lift the UI root to y = 1000, while
				// user-defined targets do not.
				gameObject.AddComponent<ScreenShotEx>();
				GameObject go = UIUtilities.UICreation(gameObject, "BirdsApp/Vuforia/FrameMarkers/Vuforia_FrameMarkers");
				go.name = "Vuforia_FrameMarkers";
				GartaLinUtilities.Vuforia_Root = go;
				GartaLinUtilities.UIRootObj.transform.localPosition = new Vector3(0f, 1000f, 0f);
			}
			else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
				gameObject.AddComponent<ScreenShotEx>();
				GameObject go = UIUtilities.UICreation(gameObject, "BirdsApp/Vuforia/ImageTarget/Vuforia_ImageTarget");
				go.name = "Vuforia_ImageTarget";
				GartaLinUtilities.Vuforia_Root = go;
				GartaLinUtilities.UIRootObj.transform.localPosition = new Vector3(0f, 1000f, 0f);
			}
			else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARUserDefined)
			{
				gameObject.AddComponent<ScreenShotEx>();
				GameObject go = UIUtilities.UICreation(gameObject, "BirdsApp/UserDefinedTargets/Vuforia_UserDefinedTargets");
				go.name = "Vuforia_UserDefinedTargets";
				GartaLinUtilities.Vuforia_Root = go;
			}
			else
			{
				Debug.LogError("Unhandled GartaLinConfig.appRunMode:"+GartaLinConfig.appRunMode);
			}

			yield return null;
		}
	}
}
