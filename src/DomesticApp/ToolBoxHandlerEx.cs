/*
 * When the toolbox is enabled, shows or hides the jigsaw and flash toggles according to the run
 * mode, then starts the inherited PostOnEnable coroutine.
 */
namespace DomesticApp
{
	using UnityEngine;
	using GartaLin;
	
	public class ToolBoxHandlerEx : ToolBoxHandler
	{
		protected override void Awake ()
		{
			base.Awake();
		}
		
		protected override void OnEnable ()
		{
			// Normal mode hides both toggles and the two AR modes show them. Any other mode,
			// including ARUserDefined, only logs and leaves the toggles as they were.
			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				jigsawModeToggleObj.SetActive(false);
				flashToggleObj.SetActive(false);
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
				jigsawModeToggleObj.SetActive(true);
				flashToggleObj.SetActive(true);
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
				jigsawModeToggleObj.SetActive(true);
				flashToggleObj.SetActive(true);
			}
			else
			{
				Debug.LogError(string.Empty);
			}
			// Runs in every mode, after the toggles are set.
			StartCoroutine("PostOnEnable");
		}
	}
}
