/*
 * Configures the sea-life scene at startup. Awake turns fog off, then turns it back on, with a
 * blue-green color and low density, only in Normal mode. In debug builds PostAwake first waits for
 * the language parser to reach phase 3. Then, in each AR mode, it adds the screenshot component
 * and instantiates that mode's Vuforia root prefab, storing it as GartaLinUtilities.Vuforia_Root.
 * Other handlers, such as VuforiaObserveHandlerEx, read that root to find the tracking components.
 */
using UnityEngine;
using System.Collections;
using GartaLin;

namespace SealifeApp {

public class SealifeAppHandler : GartaLinHandler {
	protected override void Awake () {
		base.Awake();
		
		
		// Clearing fog first means every mode other than Normal ends with fog off.
		RenderSettings.fog = false;
		
		if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) {
			RenderSettings.fogColor = new Color(0.35f, 0.6f, 0.62f);
			RenderSettings.fogDensity = 0.008f;
			RenderSettings.fog = true;
		} // End of if
	}
	
	protected override IEnumerator PostAwake () {
		if(Debug.isDebugBuild) {
			while(LanguageXmlParser.ParsingPhase != 3) yield return null;
		} // End of if
		
		if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) {
			// Do nothing...
		} else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode) {
			gameObject.AddComponent<ScreenShotEx>();
			
			GameObject vuforia_FrameMarkers = UIUtilities.UICreation(this.gameObject, "SealifeApp/Vuforia/FrameMarkers/Vuforia_FrameMarkers");
			vuforia_FrameMarkers.name = "Vuforia_FrameMarkers";
			GartaLinUtilities.Vuforia_Root = vuforia_FrameMarkers;
			// The UI root is moved 1000 units up in marker and image modes. The user-defined
			// branch leaves it in place.
			GartaLinUtilities.UIRootObj.transform.localPosition = new Vector3(0f, 1000f, 0f); 
		} else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode) {
			gameObject.AddComponent<ScreenShotEx>();
			
			GameObject vuforia_ImageTarget = UIUtilities.UICreation(gameObject, "SealifeApp/Vuforia/ImageTarget/Vuforia_ImageTarget");
			vuforia_ImageTarget.name = "Vuforia_ImageTarget";
			GartaLinUtilities.Vuforia_Root = vuforia_ImageTarget;
			GartaLinUtilities.UIRootObj.transform.localPosition = new Vector3(0f, 1000f, 0f); 
		} else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARUserDefined) {
			gameObject.AddComponent<ScreenShotEx>();
				
			GameObject vuforia_UserDefinedTargets = UIUtilities.UICreation(gameObject, "SealifeApp/Vuforia/UserDefinedTargets/Vuforia_UserDefinedTargets");
			vuforia_UserDefinedTargets.name = "Vuforia_UserDefinedTargets";
			GartaLinUtilities.Vuforia_Root = vuforia_UserDefinedTargets;
		} else {
			Debug.LogError("Unhandled GartaLinConfig.appRunMode:" + GartaLinConfig.appRunMode);
		} // End of else

		yield return null;
	}
} // End of SealifeAppHandler class
} // End of namespace
