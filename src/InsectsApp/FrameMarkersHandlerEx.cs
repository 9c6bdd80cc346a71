/*
 * Sets up the insect frame markers and, when one is tracked, loads its insect model and gets it
 * ready to show. Initialize links each marker object name to an insect name from the parsed XML
 * list and activates that marker. PostTrackingFound looks up the name and records the marker with
 * an empty slot. It then loads the model from a local prefab or an asset bundle, fills the slot
 * with the marker's first child, and notifies listeners. Finally it enables the model's blob
 * shadow and sets the model's visibility from the current mode.
 */
using System.Collections;
using UnityEngine;

using GartaLin;

namespace InsectsApp
{
  public class FrameMarkersHandlerEx : FrameMarkersHandler
  {
    // ---------- Implementations ----------
    protected override void Initialize()
    {
      // InsectsXmlParser must have finished parsing first. Each entry's FrameMarkerID picks both
      // the key and the child to enable: ID 3 maps "FrameMarker3" to that insect's name.
      var data_list = InsectsXmlParser.Instance.DataList;

      for (int i = 0; i < data_list.Count; i++) {
        int frame_marker_id = data_list[i].FrameMarkerID;
        trackingObjDictionary.Add("FrameMarker" + frame_marker_id, data_list[i].Name);
        transform.FindChild("FrameMarker" + frame_marker_id).gameObject.SetActive(true);
      }
    }

    protected override IEnumerator PostTrackingFound(GameObject obj)
    {
      Debug.Log("PostTrackingFound()");

      if (Debug.isDebugBuild && obj != vuforiaHandler.TopFrontTrackingObj)
        Debug.LogError(string.Empty);

      string name;
      if (!trackingObjDictionary.TryGetValue(obj.name, out name)) {
        Debug.LogError("trackingObjDictionary.TryGetValue() failed key:" + obj.name);
        yield break;
      }
      
      // Add the founded FrameMarker to the dictionary.
      foundObjDictionary.Add(obj.name, null);


      if (GartaLinConfig.TestLocalModels)
        yield return StartCoroutine("TestLocalModelsPostTrackingFound", obj);
      else {
        var abm = GlobalObjectUtilities.AssetBundleMngr;
        // The marker's instance ID is passed as the listener id for this download.
        yield return StartCoroutine(abm.DownloadAssetBundle(name, LoadListener, obj.GetInstanceID()));
      }
      
      // Only get the first child of the founded FrameMarker,
      // because there is also NodeMenuObj and TerrainObj.
      GameObject childObj = obj.transform.GetChild(0).gameObject;
      // The scale is looked up by the child's name, so the child must carry the bare insect name.
      childObj.transform.localScale = InsectsXmlParser.GetScaleProperty(childObj.name).AR;
      
      foundObjDictionary[obj.name] = childObj;
      
      NotifyTrackingFound(obj);

      
      // add shadow
      Transform projector_t = childObj.transform.FindChild("Blob Shadow Projector");
      if(projector_t != null) {
        if(projector_t.GetComponent<Projector>().enabled)
          Debug.LogError(string.Empty);
        
        // The ShadowHandler is attached before the projector is switched on.
        projector_t.gameObject.AddComponent<ShadowHandler>();
        
        projector_t.GetComponent<Projector>().enabled = true;
      }
      else
        Debug.LogError("There is no Blob Shadow Projector!!!!!!!!!!!!!!");

      // The model stays hidden in observe view or jigsaw mode and is shown otherwise.
      if (GlobalObjectUtilities.ObserveViewMode || GlobalObjectUtilities.JigsawMode)
        childObj.SetActive(false);
      else
        childObj.SetActive(true);
    }

    /// <summary>
    /// Builds the prefab path from the insect name, creates the model under the marker and hides
    /// it. It renames the model to the bare insect name so the later scale lookup by name finds it.
    /// </summary>
    protected override IEnumerator TestLocalModelsPostTrackingFound(GameObject obj)
    {
      string name;
      if (!trackingObjDictionary.TryGetValue(obj.name, out name)) {
        Debug.LogWarning("trackingObjDictionary.TryGetValue() failed key:" + obj.name);
        yield break;
      }

      string path = string.Empty;
      path = "Prefabs(Models)/InsectsApp/Insects/" + name;
      GameObject child_obj = UIUtilities.UICreation(obj, path);
      child_obj.SetActive(false);
      child_obj.name = name;

      yield return null;
    }
  }
}
