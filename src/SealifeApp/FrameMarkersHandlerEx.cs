/*
 * Binds Vuforia frame markers to sea-creature models. Initialize maps each parsed record's marker
 * object name to the record name and switches that marker on. PostTrackingFound uses the map to
 * load the model under a found marker, from a local prefab or a downloaded asset bundle, then
 * scales it, reports tracking and sets up its shadow. foundObjDictionary holds the marker name
 * with null while the model loads, and the model once it is ready.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GartaLin;

namespace SealifeApp {
public class FrameMarkersHandlerEx : FrameMarkersHandler {
	protected override void Initialize () {
		List<BaseXmlParser._XmlData> xmlDataList = SealifeXmlParser.Instance.DataList;
		
		for(int i=0;i<xmlDataList.Count;i++) {
			int frameMarkerId = xmlDataList[i].FrameMarkerID;
			// Add throws on a duplicate key, so each record needs its own FrameMarkerID. For
			// example, ID 7 gives key "FrameMarker7", and a child of exactly that name must exist
			// or FindChild returns null.
			trackingObjDictionary.Add("FrameMarker" + frameMarkerId, xmlDataList[i].Name);
			transform.FindChild("FrameMarker" + frameMarkerId).gameObject.SetActive(true);
		} // End of for
	} // End of Initialize
	
	protected override IEnumerator PostTrackingFound (GameObject obj) {
		Debug.Log("PostTrackingFound()");
		
		if(Debug.isDebugBuild && obj != vuforiaHandler.TopFrontTrackingObj) {
			Debug.LogError(string.Empty);
		} // End of if
		
		string bundleName;
		if(!trackingObjDictionary.TryGetValue(obj.name, out bundleName)) {
			Debug.LogError("trackingObjDictionary.TryGetValue() failed key:" + obj.name);
			yield break;
		} // End of if
		
		// Registers the marker with a null model before any waiting. Add throws if this marker is
		// already in the dictionary.
		foundObjDictionary.Add(obj.name, null);
		
		if(GartaLinConfig.TestLocalModels) {
			yield return StartCoroutine("TestLocalModelsPostTrackingFound", obj);
		} else {
			AssetBundleManager abm = GlobalObjectUtilities.AssetBundleMngr;
			yield return StartCoroutine( abm.DownloadAssetBundle(bundleName, LoadListener, obj.GetInstanceID()) );
		} // End of else
		
		// The model is taken as the marker's first child. TestLocalModelsPostTrackingFound
		// produces this by creating it under obj and naming it after the bundle; that name then
		// keys the AR scale lookup.
		GameObject childObj = obj.transform.GetChild(0).gameObject;
		
		childObj.transform.localScale = BaseXmlParser.GetScaleProperty(childObj.name).AR;
		
		foundObjDictionary[obj.name] = childObj;
		
		NotifyTrackingFound(obj);
		Transform projectorT = childObj.transform.FindChild("Blob Shadow Projector");
		if(projectorT != null) {
			// Projector is disable for frist time...XD
			if(projectorT.GetComponent<Projector>().enabled) {
				Debug.LogError(string.Empty);
			} // End of if()
			projectorT.gameObject.AddComponent<ShadowHandler>();
			projectorT.GetComponent<Projector>().enabled = true;
		} else {
			Debug.LogError("There is no Blob Shadow Projector!!!!!!!!!!!!!!");
		} // End of else
		
		// In observe-view or jigsaw mode the model is loaded and registered but left hidden.
		if(GlobalObjectUtilities.ObserveViewMode || GlobalObjectUtilities.JigsawMode) {
			childObj.SetActive(false);
		} else {
			childObj.SetActive(true);
		} // End of else
	} // End of PostTrackingFound()
	
	// for GartaLinConfig.TestLocalModels
	protected override IEnumerator TestLocalModelsPostTrackingFound (GameObject obj) {
		string bundleName;
		if(!trackingObjDictionary.TryGetValue(obj.name, out bundleName)) {
			Debug.LogWarning("trackingObjDictionary.TryGetValue() failed key:" + obj.name);
			yield break;
		} // End of if
		
		
		string path = string.Empty;
			// For example, bundle name "Shark" gives "Prefabs(Models)/SealifeApp/Sealife/Shark".
			path = "Prefabs(Models)/SealifeApp/Sealife/" + bundleName;
		
		
		GameObject childObj = UIUtilities.UICreation(obj, path);
		childObj.SetActive(false); // _IMPORTANT__Before set the name...
		childObj.name = bundleName;
		yield return null;
	} // End of TestLocalModelsPostTrackingFound()

} // End of FrameMarkersHandlerEx class
} // End of namespace
