/*
 * Shows or hides the eat and attack buttons for the creature currently on display. This runs after
 * a pick from the list or after a target is tracked. Both paths read the animation names listed by
 * the ObjectStatusHandler on the player's current model. A button is enabled only when its
 * matching animation exists, and the roar button is hidden in both paths.
 */
using UnityEngine;
using System.Collections.Generic;
using GartaLin;



namespace SealifeApp {
public class RightButtonsHandlerEx : RightButtonsHandler {
	protected override void Update () {
		base.Update();
	}
	
	protected override void OnItemSelected (int itemId) {
		base.OnItemSelected(itemId);
		
		Debug.LogWarning("GartaLinSafari.RightButtonsHandler.OnSceneChanged(), itemId:" + itemId);
		// The model must be a child of PlayerTransform with the same name as it. Otherwise
		// FindChild returns null and the GetComponent call throws.
		Transform t = GartaLinUtilities.PlayerObj.GetComponent<PlayerHandlerEx>().PlayerTransform;
		List<string> animNameList = t.FindChild(t.name).GetComponent<ObjectStatusHandler>().AnimNameList;
		if(Debug.isDebugBuild) {
			Debug.Log("animNameList.Count:" + animNameList.Count);
		} // End of if
		
		// For example, a creature whose list holds Yes and Swim but not Attack gets only the eat
		// button.
		if(animNameList.Contains(ObjectStatusHandler.Yes)) {
			eatButtonObj.SetActive(true);
		} else {
			eatButtonObj.SetActive(false);
		} // End of else
		
		if(animNameList.Contains(ObjectStatusHandler.Attack)) {
			attackButtonObj.SetActive(true);
		} else {
			attackButtonObj.SetActive(false);
		} // End of else
		
		roarButtonObj.SetActive(false);
	}
	
	public override void OnTrackingFound (GameObject obj) {
		base.OnTrackingFound(obj);
				
		Transform t = GartaLinUtilities.PlayerObj.GetComponent<PlayerHandlerEx>().PlayerTransform;
		Debug.LogWarning("t.name:" + t.name);
		// Same lookup and rules as in OnItemSelected, run after the base tracking handling.
		List<string> animNameList = t.FindChild(t.name).GetComponent<ObjectStatusHandler>().AnimNameList;	
		if(Debug.isDebugBuild) {
			Debug.Log("animNameList.Count:" + animNameList.Count);
		} // End of if
		
		if(animNameList.Contains(ObjectStatusHandler.Yes)) {
			eatButtonObj.SetActive(true);
		} else {
			eatButtonObj.SetActive(false);
		} // End of else
		
		if(animNameList.Contains(ObjectStatusHandler.Attack)) {
			attackButtonObj.SetActive(true);
		} else {
			attackButtonObj.SetActive(false);
		} // End of else
		
		roarButtonObj.SetActive(false);
	}
} // End of RightButtonsHandlerEx class
} // End of namespace
