using UnityEngine;
using System.Collections;

using GartaLin;

namespace WildApp
{
	/// <summary>
	/// Root handler of the Wild scene: the AR modes get the screenshot component and their Vuforia
	/// root, and the UI root is moved out of the AR camera's way.
	/// </summary>
	public class WildAppHandler : GartaLinHandler
	{
		protected override IEnumerator PostAwake()
		{
			// Only debug builds wait for language parsing to reach phase 3 before the mode setup
			// runs.
			if (Debug.isDebugBuild)
			{
				while (LanguageXmlParser.ParsingPhase != 3)
				{
					yield return null;
				}
			}

			// Normal mode creates no Vuforia root.
			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
			}
			else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
				gameObject.AddComponent<ScreenShotEx>();

				GameObject obj = UIUtilities.UICreation(gameObject, "WildApp/Vuforia/FrameMarkers/Vuforia_FrameMarkers");

				obj.name = "Vuforia_FrameMarkers";
				GartaLinUtilities.Vuforia_Root = obj;

				GartaLinUtilities.UIRootObj.transform.localPosition = new Vector3(0, 1000, 0);
			}
			else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
				gameObject.AddComponent<ScreenShotEx>();

				GameObject obj = UIUtilities.UICreation(gameObject, "WildApp/Vuforia/ImageTarget/Vuforia_ImageTarget");

				obj.name = "Vuforia_ImageTarget";
				GartaLinUtilities.Vuforia_Root = obj;

				GartaLinUtilities.UIRootObj.transform.localPosition = new Vector3(0, 1000, 0);
			}
			else
			{
				Debug.LogError("Unhandled GartaLinConfig.appRunMode:" + GartaLinConfig.appRunMode);
			}

			yield return null;
		}
	}
}
