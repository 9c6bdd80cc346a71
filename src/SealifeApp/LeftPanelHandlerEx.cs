using UnityEngine;
using GartaLin;

namespace SealifeApp {
/// <summary>
/// Only Normal mode has a left panel; in the AR modes the panel object is destroyed.
/// </summary>
public class LeftPanelHandlerEx : LeftPanelHandler {
	protected override void Awake () {
		if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) {
			detailsBoxObj = UIUtilities.UICreation(GartaLinUtilities.LeftPanelObj, "BaseApp/DetailsBox");
			detailsBoxObj.AddComponent<DetailsBoxHandlerEx>();
			// The details box is built hidden at a fixed local offset inside the left panel.
			detailsBoxObj.transform.localPosition = new Vector3(140f, 75f, 0f);
			detailsBoxObj.SetActive(false);
		} else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode) {
			Destroy(gameObject);
		} else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode || GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARUserDefined) {
			Destroy(gameObject);
		} else {
			Debug.LogError("Unhandled GartaLinConfig.appRunMode:" + GartaLinConfig.appRunMode);
		} // End of else
	}
} // End of LeftPanelHandlerEx class
} // End of namespace
