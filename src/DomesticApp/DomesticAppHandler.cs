/*
 * Sets up the scene for the chosen run mode. Awake turns fog off after the base setup. In debug
 * builds PostAwake first waits until LanguageXmlParser reports phase 3. For each AR mode it then
 * adds a ScreenShotEx component, creates the matching Vuforia prefab under this object and stores
 * it as GartaLinUtilities.Vuforia_Root, the object PlayerSetupHandlerEx later searches when a
 * target is found. Normal mode adds nothing, and an unknown mode is only logged.
 */
using UnityEngine;
using System.Collections;
using GartaLin;

namespace DomesticApp
{
	public class DomesticAppHandler : GartaLin.GartaLinHandler
	{
		protected override void Awake ()
		{
			base.Awake ();
			
			RenderSettings.fog = false;
		}
	
		protected override IEnumerator PostAwake ()
		{
			if (Debug.isDebugBuild) {
				// Polls once per frame; release builds skip this wait entirely.
				while (LanguageXmlParser.ParsingPhase != 3) {
					yield return null;
				}
			}
						
			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) {
			} else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode) {
				gameObject.AddComponent<ScreenShotEx> ();
			
				GameObject obj = UIUtilities.UICreation (gameObject, "DomesticApp/Vuforia/FrameMarkers/Vuforia_FrameMarkers");
				
				obj.name = "Vuforia_FrameMarkers";
				GartaLinUtilities.Vuforia_Root = obj;
			
				// Marker and image modes move the UI root to y = 1000; the user-defined branch
				// leaves it in place.
				GartaLinUtilities.UIRootObj.transform.localPosition = new Vector3 (0, 1000, 0);
			} else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode) {
				gameObject.AddComponent<ScreenShotEx> ();
			
				GameObject obj = UIUtilities.UICreation (gameObject, "DomesticApp/Vuforia/ImageTarget/Vuforia_ImageTarget");
				
				obj.name = "Vuforia_ImageTarget";
				GartaLinUtilities.Vuforia_Root = obj;
			
				GartaLinUtilities.UIRootObj.transform.localPosition = new Vector3 (0, 1000, 0);
			} else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARUserDefined) {
				gameObject.AddComponent<ScreenShotEx> ();
			
				// This prefab path has no "DomesticApp/" prefix, unlike the two branches above.
				GameObject obj = UIUtilities.UICreation (gameObject, "Vuforia/UserDefinedTargets/Vuforia_UserDefinedTargets");
				
				obj.name = "Vuforia_UserDefinedTargets";
				GartaLinUtilities.Vuforia_Root = obj;
			} else {
				Debug.LogError ("Unhandled GartaLinConfig.appRunMode:" + GartaLinConfig.appRunMode);
			}
			
			yield return null;
		}
	}
}
