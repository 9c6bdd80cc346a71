/*
 * Shows or hides the jigsaw and flash toggles by run mode: hidden in Normal and shown in both AR
 * modes. It then starts the inherited PostOnEnable coroutine by name.
 */
using UnityEngine;

using UnityEngine.Events;

using GartaLin;

namespace InsectsApp
{
  public class ToolBoxHandlerEx : ToolBoxHandler
  {
    protected override void Awake()
    {
      base.Awake();
    }

    protected override void OnEnable()
    {
      if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) {
        jigsawModeToggleObj.SetActive(false);
        flashToggleObj.SetActive(false);
      }
      else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode) {
        jigsawModeToggleObj.SetActive(true);
        flashToggleObj.SetActive(true);
      }
      else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode) {
        jigsawModeToggleObj.SetActive(true);
        flashToggleObj.SetActive(true);
      }
      else
        Debug.LogError(string.Empty);
      
      StartCoroutine("PostOnEnable");
    }
  }
}
