/*
 * Sets which toolbox toggles appear each time the toolbox is enabled. The jigsaw and flash toggles
 * are hidden in normal mode and shown in both AR modes, and then the base PostOnEnable coroutine
 * runs.
 */
using UnityEngine;

using GartaLin;

namespace WildApp
{
    public class ToolBoxHandlerEx : ToolBoxHandler
    {
        protected override void Awake()
        {
            base.Awake();
        }

        protected override void OnEnable()
        {
            // Only normal mode hides the jigsaw and flash toggles; the marker and image AR modes
            // show both.
            if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
            {
                jigsawModeToggleObj.SetActive(false);
                flashToggleObj.SetActive(false);
            }
            else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
            {
                jigsawModeToggleObj.SetActive(true);
                flashToggleObj.SetActive(true);
            }
            else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
            {
                jigsawModeToggleObj.SetActive(true);
                flashToggleObj.SetActive(true);
            }
            else
            {
                Debug.LogError(string.Empty);
            }

            // The coroutine is started by name, so it runs after the toggles have been set and in
            // every run mode.
            StartCoroutine("PostOnEnable");
        }
    }
}
