/*
 * Builds the right-side button panel and wires it to events picked by run mode. Awake does not
 * call base.Awake. It creates the buttons hidden, adds their handler and shows the toolbox. It
 * subscribes to item selection in Normal mode or to tracking found and lost in the two AR modes,
 * and always to view and jigsaw mode changes.
 */
using System.Collections;
using UnityEngine;

using GartaLin;

namespace InsectsApp
{
  public class RightPanelHandlerEx : RightPanelHandler
  {
    protected override void Awake()
    {
      Debug.LogWarning("Dinosaurs.RightPanelHandlerEx.Awake(), GartaLinConfig.Product:" + GartaLinConfig.Product);

      rightButtonsObj = UIUtilities.UICreation(gameObject, "BaseApp/RightButtons");
      rightButtonsObj.AddComponent<RightButtonsHandlerEx>();
      rightButtonsObj.SetActive(false);

      GlobalObjectUtilities.ToolBoxObj.SetActive(true);

      // Any other run mode subscribes to neither item selection nor tracking events.
      if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
        ItemGenerator.OnItemSelected += OnItemSelected;
      else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode
          || GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode) {
        BaseTargetHandler.OnTrackingFound += OnTrackingFound;
        BaseTargetHandler.OnTrackingLost += OnTrackingLost;
      }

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

    /// <summary>
    /// Waits one frame, then removes any existing button handler at once and adds a fresh one, so
    /// each found object gets a new handler. The panel is shown and told about the object only when
    /// neither observe view nor jigsaw mode is on.
    /// </summary>
    protected override IEnumerator PostOnTrackingFound(GameObject obj)
    {
      yield return null;

      RightButtonsHandlerEx buttonsHandler = rightButtonsObj.GetComponent<RightButtonsHandlerEx>();
      if (buttonsHandler != null)
        DestroyImmediate(buttonsHandler);
      buttonsHandler = rightButtonsObj.AddComponent<RightButtonsHandlerEx>();

      if (!GlobalObjectUtilities.ObserveViewMode && !GlobalObjectUtilities.JigsawMode) {
        rightButtonsObj.SetActive(true);
        buttonsHandler.OnTrackingFound(obj);
      }
    }
  }
}
