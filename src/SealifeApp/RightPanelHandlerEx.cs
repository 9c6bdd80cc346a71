/*
 * Sets up the right-side panel. Awake creates the right buttons object with its handler and shows
 * the toolbox. In Normal mode it subscribes to item selection, in marker and image AR modes to
 * tracking events, and in all modes to view-mode and jigsaw-mode changes. After a target is found,
 * PostOnTrackingFound replaces the buttons handler and shows the buttons unless an observe or
 * jigsaw view is active.
 */
using UnityEngine;
using System.Collections;
using GartaLin;

namespace SealifeApp {

public class RightPanelHandlerEx : RightPanelHandler {
	protected override void Awake () {
		Debug.LogWarning("SealifeApp.RightPanelHandlerEx.Awake(), GartaLinConfig.Product:" + GartaLinConfig.Product);
		
		rightButtonsObj = UIUtilities.UICreation(gameObject, "BaseApp/RightButtons");
		rightButtonsObj.AddComponent<RightButtonsHandlerEx>();
		rightButtonsObj.SetActive(false);
		
		GlobalObjectUtilities.ToolBoxObj.SetActive(true);
		
		if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) {
			// ARUserDefined matches neither branch, so in that mode the panel gets no selection or
			// tracking events.
			ItemGenerator.OnItemSelected += OnItemSelected;
		} else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode || GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode) {
			BaseTargetHandler.OnTrackingFound += OnTrackingFound;
			BaseTargetHandler.OnTrackingLost += OnTrackingLost;
		} // End of else if

		ToolBoxHandler.OnViewModeChanged += OnViewModeChanged;
		ToolBoxHandler.OnJigsawModeChanged += OnJigsawModeChanged;
	}
	
	protected override void Start () {
		base.Start();
	}
	
	protected override void Update () {
		base.Update();
	}
	
	protected override void OnDestroy () {
		base.OnDestroy();
	}
	
	protected override void OnTrackingFound (GameObject obj) {
		base.OnTrackingFound(obj);
	}
	
	protected override IEnumerator PostOnTrackingFound (GameObject obj) {
		yield return null;
		
		RightButtonsHandlerEx buttonsHandler = rightButtonsObj.GetComponent<RightButtonsHandlerEx>();
		if(buttonsHandler != null) {
			// DestroyImmediate removes the old handler at once, so only the fresh one added next
			// is on the object.
			DestroyImmediate(buttonsHandler);
		} // End of if
		
		buttonsHandler = rightButtonsObj.AddComponent<RightButtonsHandlerEx>();	
		// In observe or jigsaw view the buttons stay hidden, and the new handler is not told about
		// the target.
		if(!GlobalObjectUtilities.ObserveViewMode && !GlobalObjectUtilities.JigsawMode) {
			rightButtonsObj.SetActive(true);
			buttonsHandler.OnTrackingFound(obj);
		} // End of if
	}
} // End of RightPanelHandlerEx class
} // End of namespace
