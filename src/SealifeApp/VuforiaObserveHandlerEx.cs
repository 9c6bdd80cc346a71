/*
 * Runs the observe view, where the tracked creature is shown on its own under an orbit camera.
 * Each enable adds an OrbitCameraEx and subscribes to Vuforia tracking events. On first use it
 * also caches the Vuforia handler, the tracking map and the Observation object from Vuforia_Root
 * and this object. It then loads a model for the object named by byJigsawObjName, or else for the
 * marker currently tracked. In local-model testing the model is built from a prefab under
 * Observation and replaces any model already shown.
 */
using UnityEngine;
using System.Collections;
using GartaLin;

namespace SealifeApp {

public class VuforiaObserveHandlerEx : VuforiaObserveHandler {
	protected override void OnEnable () {
		Debug.LogWarning("SealifeApp.VuforiaObserveHandlerEx.OnEnable()");
		orbitCamera = transform.FindChild("Camera").gameObject.AddComponent<OrbitCameraEx>();
		orbitCamera.center = new Vector3(0f, 10000.7f, 0f);
		orbitCamera.maxDistance = -10f;
		orbitCamera.minDistance = -30f;
			
		VuforiaSDKHandlerEx.OnTrackingFound += OnTrackingFound;
		VuforiaSDKHandlerEx.OnTrackingLost += OnTrackingLost;
		
		// These references are looked up only on the first enable and reused after that.
		if(vuforiaHandler == null) {
			vuforiaHandler = GartaLinUtilities.Vuforia_Root.GetComponent<VuforiaSDKHandlerEx>();
			trackingObjDictionary = GartaLinUtilities.Vuforia_Root.GetComponent<BaseTargetHandler>().trackingObjDictionary;
			observationObj = transform.FindChild("Observation").gameObject;
		} // End of if
		
		if(string.IsNullOrEmpty(byJigsawObjName)) {
			if(vuforiaHandler.TopFrontTrackingObj != null) {
				StartCoroutine("PostTrackingFound", vuforiaHandler.TopFrontTrackingObj);
			} // End of if
		} else {
			StartCoroutine("PostTrackingFoundEx", byJigsawObjName);
			// Cleared after use so the next enable falls back to the currently tracked marker.
			byJigsawObjName = null;
		} // End of else
	}
	
	// for GartaLinConfig.TestLocalModels
	protected override IEnumerator TestLocalModelsPostTrackingFound (GameObject obj) {
			
		string bundleName;
		if(!trackingObjDictionary.TryGetValue(obj.name, out bundleName)) {
			Debug.LogError("trackingObjDictionary.TryGetValue() failed key:" + obj.name);
			yield break;
		} // End of if
		
		string path = string.Empty;
			path = "Prefabs(Models)/SealifeApp/Sealife/" + bundleName;

		
		// The model is created under Observation rather than under the marker.
		GameObject childObj = UIUtilities.UICreation(observationObj, path);
		childObj.name = bundleName;
		
		// _20111018_Layers
		UIUtilities.ChangeLayersRecursively(childObj.transform, gameObject.layer);
		
		// 當3dModels下載快，OnTrackingLost相當慢時....
		if(currentObj != null) {
			UIUtilities.UIDestroy(currentObj);
		} // End of if
		// Only one model is kept: the previous one is destroyed before the new one becomes
		// currentObj.
		currentObj = childObj;
		yield return null;
	} // End of TestLocalModelsPostTrackingFound()
} // End of VuforiaObserveHandlerEx class
} // End of namespace
