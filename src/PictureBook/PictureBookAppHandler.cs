/*
 * Configures the scene at start-up. Awake turns on the Sun child and, in Normal mode, sets fog for
 * each category. The PostAwake coroutine then builds the tracking root for the active AR run mode.
 * Awake clears fog before any branch runs, so categories without fog settings, and every AR mode,
 * render without fog. In debug builds PostAwake first waits for the language parser to reach phase
 * 3.
 */
using UnityEngine;
using System.Collections;
using GartaLin;

namespace PictureBook
{
    /// <summary>
    /// Sets scene lighting and fog for each category, and in AR modes creates the Vuforia root that
    /// tracking code reaches through GartaLinUtilities.Vuforia_Root.
    /// </summary>
    public class PictureBookAppHandler : GartaLinHandler
    {
        protected override void Awake()
        {
            base.Awake();

            // FindChild returns null when there is no child named Sun, and reading .gameObject
            // from that null result throws.
            GameObject sun = transform.FindChild("Sun").gameObject;
            sun.SetActive(true);

            // Fog is switched off before the checks, so only the four categories that set it end
            // up with fog.
            RenderSettings.fog = false;
            if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) {
                // Dinosaurs, Domestic and Birds use the same fog, colour (0.56, 0.7, 0.7) at
                // density 0.002. Safari uses (0.5, 0.5, 0.5) at 0.003.
                if (PictureBookConfig.Category == PictureBookConfig._Category.Dinosaurs) {
                    RenderSettings.fogColor = new Color(0.56f, 0.7f, 0.7f);
                    RenderSettings.fog = true;
                    RenderSettings.fogDensity = 0.002f;
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Safari) {
                    RenderSettings.fogColor = new Color(0.5f, 0.5f, 0.5f);
                    RenderSettings.fogDensity = 0.003f;
                    RenderSettings.fog = true;
                }   
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Domestic) {
                    RenderSettings.fogColor = new Color(0.56f, 0.7f, 0.7f);
                    RenderSettings.fog = true;
                    RenderSettings.fogDensity = 0.002f;
                }               
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Birds) {
                    RenderSettings.fogColor = new Color(0.56f, 0.7f, 0.7f);
                    RenderSettings.fog = true;
                    RenderSettings.fogDensity = 0.002f;
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Critters) {
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Wild) {
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Insects) {
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Beetles) {
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Sealife) {
                    // Sealife is the only category that turns the Sun off. Its fog density of
                    // 0.008 is four times the 0.002 used for Dinosaurs.
                    sun.SetActive(false);
                    RenderSettings.fogColor = new Color(0.35f, 0.6f, 0.62f);
                    RenderSettings.fogDensity = 0.008f;
                    RenderSettings.fog = true;
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Planets) {
                }
                else {
                    Debug.LogError(string.Empty);
                }
            }
        }
        
        /// <summary>
        /// In debug builds this coroutine yields one frame at a time until
        /// LanguageXmlParser.ParsingPhase equals 3. Release builds skip the wait entirely.
        /// </summary>
        protected override IEnumerator PostAwake()
        {
            if(Debug.isDebugBuild) {
                while(LanguageXmlParser.ParsingPhase != 3) {
                    yield return null;
                }
            }

            // Normal mode creates no AR objects, so this branch is empty.
            if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) {
            }
            else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode) {
                // Each AR branch adds ScreenShotEx, creates its own prefab under this object,
                // gives it a fixed name and publishes it as GartaLinUtilities.Vuforia_Root, which
                // RightPanelHandlerEx reads when a target is found.
                this.gameObject.AddComponent<ScreenShotEx>();
                GameObject obj = UIUtilities.UICreation(this.gameObject, "PictureBook/Vuforia/FrameMarkers/Vuforia_FrameMarkers");
                obj.name = "Vuforia_FrameMarkers";
                GartaLinUtilities.Vuforia_Root = obj;

                // Marker and image modes move the UI root to y = 1000. User-defined-target mode
                // leaves the UI root where it is.
                GartaLinUtilities.UIRootObj.transform.localPosition = new Vector3(0, 1000, 0);
            }
            else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode) {
                this.gameObject.AddComponent<ScreenShotEx>();
                GameObject obj = UIUtilities.UICreation(this.gameObject, "PictureBook/Vuforia/ImageTarget/Vuforia_ImageTarget");
                obj.name = "Vuforia_ImageTarget";
                GartaLinUtilities.Vuforia_Root = obj;

                GartaLinUtilities.UIRootObj.transform.localPosition = new Vector3(0, 1000, 0);
            }
            else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARUserDefined) {
                this.gameObject.AddComponent<ScreenShotEx>();
                GameObject obj = UIUtilities.UICreation(this.gameObject, "PictureBook/Vuforia/UserDefinedTargets/Vuforia_UserDefinedTargets");
                obj.name = "Vuforia_UserDefinedTargets";
                GartaLinUtilities.Vuforia_Root = obj;
            }
            else {
                // Unlike the other error logs in these handlers, this one includes the unhandled
                // mode in its message.
                Debug.LogError("Unhandled GartaLinConfig.appRunMode:" + GartaLinConfig.appRunMode);
            }

            yield return null;
        }
    }
}
