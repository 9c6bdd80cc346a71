/*
 * Builds the right-hand button panel and wires it to the event source that suits the run mode.
 * Normal mode reacts to item selection, while the two AR modes react to tracking found and lost.
 * View-mode and jigsaw changes are subscribed in every mode. On each tracking hit the button
 * handler is rebuilt from scratch. The panel is shown only when neither observe view nor jigsaw
 * mode is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using GartaLin;

namespace WildApp
{
    public class RightPanelHandlerEx : RightPanelHandler
    {
        protected override void Awake()
        {
            Debug.LogWarning("WildApp.RightPanelHandlerEx.Awake(), GartaLinConfig.Product:" + GartaLinConfig.Product);

            // The buttons start inactive and stay hidden until a target is found.
            rightButtonsObj = UIUtilities.UICreation(this.gameObject, "BaseApp/RightButtons");
            rightButtonsObj.AddComponent<RightButtonsHandlerEx>();
            rightButtonsObj.SetActive(false);

            GlobalObjectUtilities.ToolBoxObj.SetActive(true);

            // Any other run mode subscribes to neither the item event nor the tracking events.
            if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
            {
                ItemGenerator.OnItemSelected += OnItemSelected;
            }
            else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode ||
                    GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
            {
                BaseTargetHandler.OnTrackingFound += OnTrackingFound;
                BaseTargetHandler.OnTrackingLost += OnTrackingLost;
            }
            else
            {
            }

            // These handlers are added in every run mode, including ones that match no branch
            // above.
            ToolBoxHandler.OnViewModeChanged += OnViewModeChanged;
            ToolBoxHandler.OnJigsawModeChanged += OnJigsawModeChanged;
        }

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

        protected override void OnTrackingFound(GameObject obj)
        {
            base.OnTrackingFound(obj);
        }

        protected override IEnumerator PostOnTrackingFound(GameObject obj)
        {
            // Waits one frame before rebuilding the buttons.
            yield return null;

            RightButtonsHandlerEx buttonsHandler = rightButtonsObj.GetComponent<RightButtonsHandlerEx>();
            if (buttonsHandler != null)
            {
                // DestroyImmediate removes the old handler at once, so the AddComponent below
                // never leaves two handlers on the object.
                DestroyImmediate(buttonsHandler);
            }
            buttonsHandler = rightButtonsObj.AddComponent<RightButtonsHandlerEx>();

            // In observe view or jigsaw mode the buttons stay hidden and the new handler is not
            // told about the tracked object.
            if (GlobalObjectUtilities.ObserveViewMode == false && GlobalObjectUtilities.JigsawMode == false)
            {
                rightButtonsObj.SetActive(true);

                buttonsHandler.OnTrackingFound(obj);
            }
        }

    }
}
