/*
 * Chooses which toolbox toggles appear by run mode: Normal hides the jigsaw and flash toggles,
 * both AR modes show them, and any other mode logs an error. In every case it then starts the base
 * PostOnEnable coroutine.
 */
using UnityEngine;

using GartaLin;

namespace CrittersApp
{
	public class ToolBoxHandlerEx : ToolBoxHandler
	{
		protected override void Awake()
		{
			base.Awake();
		}
		
		protected override void OnEnable()
		{
			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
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
			
			base.StartCoroutine("PostOnEnable");
		}
	}
}
