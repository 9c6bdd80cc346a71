/*
 * Sets which toolbox toggles are visible each time the toolbox is enabled, based on run mode and
 * category, and then starts the PostOnEnable coroutine.
 */
using UnityEngine;
using GartaLin;

namespace PictureBook
{
    public class ToolBoxHandlerEx : ToolBoxHandler
    {
        protected override void OnEnable() {
            // The view-mode toggle is turned back on at every enable, so Planets hides it again on
            // each enable.
            viewModeToggleObj.SetActive(true);

            if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) {
                if(PictureBookConfig.Category == PictureBookConfig._Category.Planets) {
                    viewModeToggleObj.SetActive(false);
                }

                // Normal mode hides the jigsaw and flash toggles. ARUserDefined goes to the error
                // branch, which leaves both toggles as they were.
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
            else {
                Debug.LogError(string.Empty);
            }

            // The coroutine is started by name, so StopCoroutine can stop it with the same string.
            StartCoroutine("PostOnEnable");
        }
    }
}
