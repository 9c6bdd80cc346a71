/*
 * Sets up observe view on each enable: it attaches an orbit camera, subscribes to Vuforia tracking
 * events and caches shared handler state once. It then loads a model, either for the object
 * currently tracked or for a name handed over from jigsaw mode. The local-model path instantiates
 * the critter prefab under the observation object, moves it to this object's layer and destroys
 * the model shown before.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using GartaLin;

namespace CrittersApp
{
	public class VuforiaObserveHandlerEx : VuforiaObserveHandler
	{
		protected override void OnEnable()
		{
			Debug.LogWarning("CrittersApp.VuforiaObserveHandlerEx.OnEnable()");
			orbitCamera = transform.FindChild("Camera").gameObject.AddComponent<OrbitCameraEx>();
			orbitCamera.center = new Vector3(0f, 10000.2f, 0f);
			orbitCamera.maxDistance = -5f;
			orbitCamera.minDistance = -15f;
			VuforiaSDKHandlerEx.OnTrackingFound += OnTrackingFound;
			VuforiaSDKHandlerEx.OnTrackingLost += OnTrackingLost;
			// The references are looked up only while vuforiaHandler is still null;
			// trackingObjDictionary is the same dictionary held by the target handler.
			if (vuforiaHandler == null)
			{
				vuforiaHandler = GartaLinUtilities.Vuforia_Root.GetComponent<VuforiaSDKHandlerEx>();
				trackingObjDictionary = GartaLinUtilities.Vuforia_Root.GetComponent<BaseTargetHandler>().trackingObjDictionary;
				observationObj = transform.FindChild("Observation").gameObject;
			}

			// A pending jigsaw name takes priority and is cleared after use, so the next enable
			// falls back to the tracked object.
			if (string.IsNullOrEmpty(byJigsawObjName))
			{
				if (vuforiaHandler.TopFrontTrackingObj != null)
				{
					StartCoroutine("PostTrackingFound", vuforiaHandler.TopFrontTrackingObj);
				}
				else
				{
				}
			}
			else
			{
				StartCoroutine("PostTrackingFoundEx", byJigsawObjName);
				byJigsawObjName = null;
			}
		}//OnEnable
		
		
		protected override IEnumerator TestLocalModelsPostTrackingFound(GameObject obj)
		{
			string xmlName;
			if (!trackingObjDictionary.TryGetValue(obj.name, out xmlName))
			{
				Debug.LogError("trackingObjDictionary.TryGetValue() failed key:" + obj.name);
				yield break;
			}
			string path = string.Empty;
			path = "Prefabs(Models)/CrittersApp/Critters/" + xmlName;

			GameObject childObj = observationObj.UICreation(path);
			childObj.name = xmlName;
			UIUtilities.ChangeLayersRecursively(childObj.transform, this.gameObject.layer);
			
			// Only one observed model is kept, because the previous one is destroyed once the new
			// one exists.
			if (currentObj != null)
			{
				UIUtilities.UIDestroy(currentObj);
			}
			currentObj = childObj;
			
			yield return null;
		}//TestLocalModelsPostTrackingFound
	}
}
