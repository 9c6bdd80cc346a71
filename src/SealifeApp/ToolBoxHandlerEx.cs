/*
 * On each enable, sets which toolbox toggles are visible: Normal mode hides the jigsaw and flash
 * toggles, and marker and image AR modes show them. PostOnEnable is then started in every mode.
 */
using UnityEngine;
using GartaLin;

namespace SealifeApp {
public class ToolBoxHandlerEx : ToolBoxHandler {
	protected override void Awake () {
		base.Awake();
	}
	
	protected override void OnEnable () {
		if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) {
			jigsawModeToggleObj.SetActive(false);
			flashToggleObj.SetActive(false);
		} else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode) {
			jigsawModeToggleObj.SetActive(true);
			flashToggleObj.SetActive(true);
		} else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode) {
			jigsawModeToggleObj.SetActive(true);
			flashToggleObj.SetActive(true);
		} else {
			// ARUserDefined lands here and leaves both toggles as they were.
			Debug.LogError(string.Empty);
		} // End of else
		
		StartCoroutine("PostOnEnable");
	}
} // End of ToolBoxHandlerEx class
} // End of namespace
