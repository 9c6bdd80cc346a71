/*
 * Builds the left panel's details box when the app runs in Normal mode, and removes the whole
 * panel object in the AR run modes. For each category it creates a details-box prefab under
 * GartaLinUtilities.LeftPanelObj, attaches that category's own DetailsBoxHandlerEx and places the
 * box. The box is stored in the inherited detailsBoxObj field and then made inactive. This
 * override of Awake does not call base.Awake.
 */
using UnityEngine;
using GartaLin;
using Dinosaurs;
using SafariApp;
using DomesticApp;
using BirdsApp;
using CrittersApp;
using WildApp;
using InsectsApp;
using SolarSystem;
using BeetlesApp;
using SealifeApp;

namespace PictureBook
{
    /// <summary>
    /// Picks the details box for the current picture-book category; it exists only in Normal mode,
    /// and in the AR modes the panel removes itself.
    /// </summary>
    public class LeftPanelHandlerEx : LeftPanelHandler
    {
        /// <summary>
        /// Checks the run mode first. Only Normal mode creates a box. ARMarkerMode, ARImageMode and
        /// ARUserDefined destroy this GameObject, and any other mode only logs an empty error.
        /// </summary>
        protected override void Awake()
        {
            if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) {
                // Nine categories, Dinosaurs through Sealife, share the BaseApp/DetailsBox prefab
                // and the local position (140, 75, 0); only the handler type attached to the box
                // differs.
                if(PictureBookConfig.Category == PictureBookConfig._Category.Dinosaurs) {
                    detailsBoxObj = UIUtilities.UICreation(GartaLinUtilities.LeftPanelObj, "BaseApp/DetailsBox");
                    // The handler type is written with its namespace because every category
                    // namespace imported above defines its own DetailsBoxHandlerEx, so the bare
                    // name would be ambiguous.
                    detailsBoxObj.AddComponent<Dinosaurs.DetailsBoxHandlerEx>();
                    detailsBoxObj.transform.localPosition = new Vector3(140f, 75f, 0f);
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Safari) {
                    detailsBoxObj = UIUtilities.UICreation(GartaLinUtilities.LeftPanelObj, "BaseApp/DetailsBox");
                    detailsBoxObj.AddComponent<SafariApp.DetailsBoxHandlerEx>();
                    detailsBoxObj.transform.localPosition = new Vector3(140f, 75f, 0f);
                }   
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Domestic) {
                    detailsBoxObj = UIUtilities.UICreation(GartaLinUtilities.LeftPanelObj, "BaseApp/DetailsBox");
                    detailsBoxObj.AddComponent<DomesticApp.DetailsBoxHandlerEx>();
                    detailsBoxObj.transform.localPosition = new Vector3(140f, 75f, 0f);
                }               
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Birds) {
                    detailsBoxObj = UIUtilities.UICreation(GartaLinUtilities.LeftPanelObj, "BaseApp/DetailsBox");
                    detailsBoxObj.AddComponent<BirdsApp.DetailsBoxHandlerEx>();
                    detailsBoxObj.transform.localPosition = new Vector3(140f, 75f, 0f);
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Critters) {
                    detailsBoxObj = UIUtilities.UICreation(GartaLinUtilities.LeftPanelObj, "BaseApp/DetailsBox");
                    detailsBoxObj.AddComponent<CrittersApp.DetailsBoxHandlerEx>();
                    detailsBoxObj.transform.localPosition = new Vector3(140f, 75f, 0f);
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Wild) {
                    detailsBoxObj = UIUtilities.UICreation(GartaLinUtilities.LeftPanelObj, "BaseApp/DetailsBox");
                    detailsBoxObj.AddComponent<WildApp.DetailsBoxHandlerEx>();
                    detailsBoxObj.transform.localPosition = new Vector3(140f, 75f, 0f);
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Insects) {
                    detailsBoxObj = UIUtilities.UICreation(GartaLinUtilities.LeftPanelObj, "BaseApp/DetailsBox");
                    detailsBoxObj.AddComponent<InsectsApp.DetailsBoxHandlerEx>();
                    detailsBoxObj.transform.localPosition = new Vector3(140f, 75f, 0f);
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Beetles) {
                    detailsBoxObj = UIUtilities.UICreation(GartaLinUtilities.LeftPanelObj, "BaseApp/DetailsBox");
                    detailsBoxObj.AddComponent<BeetlesApp.DetailsBoxHandlerEx>();
                    detailsBoxObj.transform.localPosition = new Vector3(140f, 75f, 0f);
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Sealife) {
                    detailsBoxObj = UIUtilities.UICreation(GartaLinUtilities.LeftPanelObj, "BaseApp/DetailsBox");
                    detailsBoxObj.AddComponent<SealifeApp.DetailsBoxHandlerEx>();
                    detailsBoxObj.transform.localPosition = new Vector3(140f, 75f, 0f);
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Planets) {
                    // Planets is the only category with a different prefab,
                    // SolarSystem/DetailsBox, and it sits lower, at y = 30 instead of 75.
                    detailsBoxObj = UIUtilities.UICreation(GartaLinUtilities.LeftPanelObj, "SolarSystem/DetailsBox");
                    detailsBoxObj.AddComponent<SolarSystem.DetailsBoxHandlerEx>();
                    detailsBoxObj.transform.localPosition = new Vector3(140f, 30f, 0f);
                }
                else {
                    // A category outside the ten listed creates no box and only logs an empty
                    // message; execution then still reaches the SetActive call below.
                    Debug.LogError(string.Empty);
                }

                // In every matched category the box is left inactive right after it is created.
                detailsBoxObj.SetActive(false);
            }
            else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode) {
                // In the AR modes the left panel is not used, so the object is destroyed during
                // Awake and nothing else in this method runs.
                Destroy(this.gameObject);
            }
            else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode || GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARUserDefined) {
                // Image-target and user-defined-target modes are treated the same as marker mode.
                Destroy(this.gameObject);
            }
            else {
                // A run mode outside the four handled here keeps the panel and only logs an empty
                // error.
                Debug.LogError(string.Empty);
            }
        }       
    }
}
