/*
 * Sets up the observe view each time it is enabled and then shows one beetle model. That is the
 * object handed over from the jigsaw view when byJigsawObjName is set, otherwise the current
 * top-front tracked object. Local-model loading builds the model under the Observation object and
 * replaces any model shown before.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PictureBook;
using GartaLin;

namespace BeetlesApp
{
	public class VuforiaObserveHandlerEx : VuforiaObserveHandler 
	{
		protected override void OnEnable()
		{
			// We don't use OnEnable on base class
			Debug.LogWarning("BeetlesApp.VuforiaObserveHandlerEx.OnEnable()");

			orbitCamera = transform.FindChild("Camera").gameObject.AddComponent<OrbitCameraEx>();
			orbitCamera.center = new Vector3(0, 10000.2f, 0);
			orbitCamera.maxDistance = -5;
			orbitCamera.minDistance = -15;

			VuforiaSDKHandlerEx.OnTrackingFound += OnTrackingFound;
			VuforiaSDKHandlerEx.OnTrackingLost += OnTrackingLost;

			// The handler, lookup table and Observation object are fetched only on the first
			// enable.
			if (vuforiaHandler == null)
			{
				vuforiaHandler = GartaLinUtilities.Vuforia_Root.GetComponent<VuforiaSDKHandlerEx>();
				trackingObjDictionary = GartaLinUtilities.Vuforia_Root.GetComponent<BaseTargetHandler>().trackingObjDictionary;
				observationObj = transform.FindChild("Observation").gameObject;
			}

			if (string.IsNullOrEmpty(byJigsawObjName))
			{
				if (vuforiaHandler.TopFrontTrackingObj != null)
				{
					StartCoroutine("PostTrackingFound", vuforiaHandler.TopFrontTrackingObj);
				}
			}
			else
			{
				StartCoroutine("PostTrackingFoundEx", byJigsawObjName);
				// Cleared so that the next enable falls back to the tracked object.
				byJigsawObjName = null;
			}
		}

		protected override IEnumerator TestLocalModelsPostTrackingFound(GameObject obj)
		{
			string name;
			if (!trackingObjDictionary.TryGetValue(obj.name, out name))
			{
				Debug.LogError("trackingObjDictionary.TryGetValue() failed key:"+obj.name);
				yield break;
			}

			string path = string.Empty;
			path = "Prefabs(Models)/BeetlesApp/Beetles/" + name;

			GameObject childObj = UIUtilities.UICreation(observationObj, path);
			childObj.name = name;
			// Puts the whole model hierarchy on this object's layer.
			UIUtilities.ChangeLayersRecursively(childObj.transform, gameObject.layer);

			// The previous model is destroyed only after the new one exists.
			if (currentObj != null)
			{
				UIUtilities.UIDestroy(currentObj);
			}

			currentObj = childObj;
			yield return null;
		}
	}
}
