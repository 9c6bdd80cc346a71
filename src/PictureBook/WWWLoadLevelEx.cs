/*
 * Handles the back key by scene index after a one-frame wait. It forwards ProcessBackKey to the
 * MainMenu object, shows the exit dialog in scene 0, or otherwise loads the previous scene.
 */
using UnityEngine;
using System.Collections;
using GartaLin;

namespace PictureBook
{
    public class WWWLoadLevelEx : WWWLoadLevel
    {
        protected override IEnumerator ProcessBackKey()
        {
            yield return null;

            Debug.Log("WWWLoadLevelEx.ProcessBackKey(), Application.loadedLevel:" + Application.loadedLevel);
            Debug.Log("WWWLoadLevelEx.ProcessBackKey(), Application.loadedLevelName:" + Application.loadedLevelName);

            // A loadedLevel of -1 is handled by name. A scene named MainMenu forwards the key, and
            // any other name loads scene 1.
            if(Application.loadedLevel == -1) {
                if(Application.loadedLevelName == "MainMenu") {
                    GameObject.Find("MainMenu").SendMessage("ProcessBackKey", null, SendMessageOptions.DontRequireReceiver);
                }
                else {
                    LoadLevel(1);
                }
            }
            else if(Application.loadedLevel <= 1) {
                if(Application.loadedLevel == 1) {
                    GameObject.Find("MainMenu").SendMessage("ProcessBackKey", null, SendMessageOptions.DontRequireReceiver);
                }
                else {
                    // Scene 0 has no lower scene to go back to, so it opens the exit dialog
                    // instead.
                    GlobalObjectUtilities.ExitDlgObj.SetActive(true);
                }
            }
            else {
                // Steps back one index; for example, from scene 3 the back key loads scene 2.
                LoadLevel(Application.loadedLevel - 1);
            }
        }
    }
}
