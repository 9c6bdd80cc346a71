/*
 * Sets up the right-hand button strip and changes its category-specific handler to match the mode.
 * Awake turns on the toolbox and creates the BaseApp/RightButtons object. In Normal mode it
 * attaches the handler for the configured category and listens for item selection; in marker and
 * image AR modes it listens for tracking found and lost instead. In AR, PostOnTrackingFound
 * replaces the handler each time a target is found and picks the category from the tracked child's
 * name, so one strip serves every category. The strip starts hidden, and Awake subscribes to the
 * toolbox's view-mode and jigsaw-mode events in every run mode.
 */
using UnityEngine;
using System.Collections;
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
    public class RightPanelHandlerEx : RightPanelHandler
    {
        /// <summary>
        /// Does not call base.Awake. The events it subscribes to are static, so the subscriptions
        /// are held by those events and not by this object.
        /// </summary>
        protected override void Awake()
        {
            Debug.LogWarning("PictureBook.RightPanelHandlerEx.Awake(), GartaLinConfig.Product:" + GartaLinConfig.Product);

            GlobalObjectUtilities.ToolBoxObj.SetActive(true);

            // rightButtonsObj is the inherited field that every later step uses. It is created in
            // all run modes, including ARUserDefined, where Awake attaches no handler to it.
            rightButtonsObj = UIUtilities.UICreation(this.gameObject, "BaseApp/RightButtons");

            if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) {
                // In Normal mode the category is fixed by PictureBookConfig.Category, so one
                // handler is attached, once. Each type is written with its namespace because every
                // imported namespace defines its own RightButtonsHandlerEx.
                if (PictureBookConfig.Category == PictureBookConfig._Category.Dinosaurs) {
                    rightButtonsObj.AddComponent<Dinosaurs.RightButtonsHandlerEx>();
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Safari) {
                    rightButtonsObj.AddComponent<SafariApp.RightButtonsHandlerEx>();
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Domestic) {
                    rightButtonsObj.AddComponent<DomesticApp.RightButtonsHandlerEx>();
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Birds) {
                    rightButtonsObj.AddComponent<BirdsApp.RightButtonsHandlerEx>();
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Critters) {
                    rightButtonsObj.AddComponent<CrittersApp.RightButtonsHandlerEx>();
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Wild) {
                    rightButtonsObj.AddComponent<WildApp.RightButtonsHandlerEx>();
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Insects) {
                    rightButtonsObj.AddComponent<InsectsApp.RightButtonsHandlerEx>();
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Beetles) {
                    rightButtonsObj.AddComponent<BeetlesApp.RightButtonsHandlerEx>();
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Sealife) {
                    rightButtonsObj.AddComponent<SealifeApp.RightButtonsHandlerEx>();
                }
                else if (PictureBookConfig.Category == PictureBookConfig._Category.Planets) {
                    rightButtonsObj.AddComponent<SolarSystem.RightButtonsHandlerEx>();
                }
                else {
                    Debug.LogError(string.Empty);
                }

                // Item selection is subscribed only in Normal mode.
                ItemGenerator.OnItemSelected += OnItemSelected;
            }
            else {
                // Marker and image modes subscribe to the same two tracking events. ARUserDefined,
                // and any other mode that is not Normal, subscribes to neither.
                if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode) {
                    BaseTargetHandler.OnTrackingFound += OnTrackingFound;
                    BaseTargetHandler.OnTrackingLost += OnTrackingLost;
                }
                else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode) {
                    BaseTargetHandler.OnTrackingFound += OnTrackingFound;
                    BaseTargetHandler.OnTrackingLost += OnTrackingLost;
                }
                else {
                }
            }

            // The strip starts hidden in every run mode; PostOnTrackingFound below is one place
            // that shows it again.
            rightButtonsObj.SetActive(false);

            // These two subscriptions are made in every run mode, not only in Normal mode.
            ToolBoxHandler.OnViewModeChanged += OnViewModeChanged;
            ToolBoxHandler.OnJigsawModeChanged += OnJigsawModeChanged;
        }

        /// <summary>
        /// Start, Update and OnDestroy only forward to the base class.
        /// </summary>
        protected override void Start()
        {
            base.Start();
        }

        protected override void Update()
        {
            base.Update();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
                
        /// <summary>
        /// Only forwards to the base handler.
        /// </summary>
        protected override void OnTrackingFound(GameObject obj)
        {
            base.OnTrackingFound(obj);
        }

        /// <summary>
        /// Rebuilds the button handler for the category of the target that was just found. It waits
        /// one frame, removes the current handler, picks the category from the tracked child's name
        /// and attaches the matching handler.
        /// </summary>
        protected override IEnumerator PostOnTrackingFound(GameObject obj)
        {
            yield return null;

            // GetComponent with the base type finds a handler of any category, because every
            // RightButtonsHandlerEx assigned below derives from RightButtonsHandler.
            RightButtonsHandler buttonsHandler = rightButtonsObj.GetComponent<RightButtonsHandler>();
            if(buttonsHandler != null) {
                // DestroyImmediate removes the old handler now, not at the end of the frame.
                // Otherwise the old handler would still be on the object when the new one is added
                // below.
                DestroyImmediate(buttonsHandler);
            }

            // Needs GartaLinUtilities.Vuforia_Root, which PictureBookAppHandler sets, to carry a
            // BaseTargetHandler. For example, a child whose name PictureBookXmlParser maps to
            // Sealife gets SealifeApp.RightButtonsHandlerEx.
            GameObject childObj = GartaLinUtilities.Vuforia_Root.GetComponent<BaseTargetHandler>().GetChildOfFoundObj(obj.name);
            PictureBookConfig._Category category =
                PictureBookXmlParser.GetCategory(childObj.name);
            if (category == PictureBookConfig._Category.Dinosaurs) {
                buttonsHandler = rightButtonsObj.AddComponent<Dinosaurs.RightButtonsHandlerEx>();
            }
            else if (category == PictureBookConfig._Category.Safari) {
                buttonsHandler = rightButtonsObj.AddComponent<SafariApp.RightButtonsHandlerEx>();
            }
            else if (category == PictureBookConfig._Category.Domestic) {
                buttonsHandler = rightButtonsObj.AddComponent<DomesticApp.RightButtonsHandlerEx>();
            }
            else if (category == PictureBookConfig._Category.Birds) {
                buttonsHandler = rightButtonsObj.AddComponent<BirdsApp.RightButtonsHandlerEx>();
            }
            else if (category == PictureBookConfig._Category.Critters) {
                buttonsHandler = rightButtonsObj.AddComponent<CrittersApp.RightButtonsHandlerEx>();
            }
            else if (category == PictureBookConfig._Category.Wild) {
                buttonsHandler = rightButtonsObj.AddComponent<WildApp.RightButtonsHandlerEx>();
            }
            else if (category == PictureBookConfig._Category.Insects) {
                buttonsHandler = rightButtonsObj.AddComponent<InsectsApp.RightButtonsHandlerEx>();
            }
            else if (category == PictureBookConfig._Category.Beetles) {
                buttonsHandler = rightButtonsObj.AddComponent<BeetlesApp.RightButtonsHandlerEx>();
            }
            else if (category == PictureBookConfig._Category.Sealife) {
                buttonsHandler = rightButtonsObj.AddComponent<SealifeApp.RightButtonsHandlerEx>();
            }
            else if (category == PictureBookConfig._Category.Planets) {
                buttonsHandler = rightButtonsObj.AddComponent<SolarSystem.RightButtonsHandlerEx>();
            }
            else {
                // An unmapped category logs an empty error and leaves the coroutine. The old
                // handler has already been removed, so the strip keeps no handler and stays
                // hidden.
                Debug.LogError(string.Empty);
                yield break;
            }


            // The new handler is always attached, but it is shown and told about the target only
            // when neither observe view mode nor jigsaw mode is on.
            if (!GlobalObjectUtilities.ObserveViewMode && !GlobalObjectUtilities.JigsawMode) {
                rightButtonsObj.SetActive(true);
                buttonsHandler.OnTrackingFound(obj);
            }
        }
        

    }
}
