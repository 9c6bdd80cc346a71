/*
 * Sets up insect observe view each time the component is enabled. It adds an orbit camera to the
 * child Camera, subscribes to tracking events and, on first use, caches the Vuforia handler, the
 * tracking names and the Observation object. It then shows either the object named by jigsaw mode
 * or the front tracked object.
 */
using System.Collections;
using UnityEngine;

using GartaLin;

namespace InsectsApp
{
  public class VuforiaObserveHandlerEx : VuforiaObserveHandler
  {
    protected override void OnEnable()
    {
      Debug.LogWarning("InsectsApp.VuforiaObserveHandlerEx.OnEnable()");

      orbitCamera = transform.FindChild("Camera").gameObject.AddComponent<OrbitCameraEx>();
      orbitCamera.center = new Vector3(0F, 10000.2F, 0F);
      // The distance limits are negative, with maxDistance -5 and minDistance -15.
      orbitCamera.maxDistance = -5F;
      orbitCamera.minDistance = -15F;

      VuforiaSDKHandlerEx.OnTrackingFound += OnTrackingFound;
      VuforiaSDKHandlerEx.OnTrackingLost += OnTrackingLost;
      
      // These references are resolved only on the first enable and reused afterward.
      if(vuforiaHandler == null) {
        vuforiaHandler = GartaLinUtilities.Vuforia_Root.GetComponent<VuforiaSDKHandlerEx>();
        trackingObjDictionary = GartaLinUtilities.Vuforia_Root.GetComponent<BaseTargetHandler>().trackingObjDictionary;
        
        observationObj = transform.FindChild("Observation").gameObject;
      }

      // A jigsaw object name takes priority and is cleared after one use. Otherwise the front
      // tracked object, if any, is shown.
      if (string.IsNullOrEmpty(byJigsawObjName)) {
        if (vuforiaHandler.TopFrontTrackingObj != null)
          StartCoroutine("PostTrackingFound", vuforiaHandler.TopFrontTrackingObj);
        else
          ; // TopFrontTrackingObj == null after modes transition
      }
      else {
        StartCoroutine("PostTrackingFoundEx", byJigsawObjName);
        byJigsawObjName = null; // Don't use the JigsawObjName repeatedly.
      }
    }

    /// <summary>
    /// Creates the named insect prefab under Observation and moves it to this object's layer. It
    /// then destroys the model shown before, so only the newest one stays.
    /// </summary>
    protected override IEnumerator TestLocalModelsPostTrackingFound(GameObject obj)
    {
      string name;
      if (!trackingObjDictionary.TryGetValue(obj.name, out name)) {
        Debug.LogError("trackingObjDictionary.TryGetValue() failed key:" + obj.name);
        yield break;
      }

      string path = string.Empty;
      path = "Prefabs(Models)/InsectsApp/Insects/" + name;
      GameObject child_obj = UIUtilities.UICreation(observationObj, path);
      child_obj.name = name;
      
      UIUtilities.ChangeLayersRecursively(child_obj.transform, gameObject.layer);
      
      if(currentObj != null)
        UIUtilities.UIDestroy(currentObj);
      currentObj = child_obj;

      yield return null;
    }
  }
}
