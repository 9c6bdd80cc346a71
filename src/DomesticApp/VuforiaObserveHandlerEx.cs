/*
 * Sets up the observe view. Each enable adds an orbit camera, subscribes to tracking events, and
 * loads the current model either from the frame marker already tracked or from a name handed over
 * by the jigsaw flow. The local-model path instantiates the prefab under the observation object,
 * moves it to this object's layer, and replaces any previous model.
 */
namespace DomesticApp
{
	using UnityEngine;
	using System.Collections;
	using GartaLin;
	
	public class VuforiaObserveHandlerEx : VuforiaObserveHandler
	{
		protected override void OnEnable()
		{
			Debug.LogWarning("DomesticApp.VuforiaObserveHandlerEx.OnEnable()");
			orbitCamera = transform.FindChild("Camera").gameObject.AddComponent<OrbitCameraEx>();
			orbitCamera.center = new Vector3(0, 10000.7f, 0);
			orbitCamera.maxDistance = -10f;
			orbitCamera.minDistance = -30f;

			VuforiaSDKHandlerEx.OnTrackingFound += OnTrackingFound;
			VuforiaSDKHandlerEx.OnTrackingLost += OnTrackingLost;

			// Observe 화면으로 갈 때 한 번만 들어옴
			if(vuforiaHandler == null)
			{
				vuforiaHandler = GartaLinUtilities.Vuforia_Root.GetComponent<VuforiaSDKHandlerEx>();
				trackingObjDictionary = GartaLinUtilities.Vuforia_Root.GetComponent<BaseTargetHandler>().trackingObjDictionary;
				observationObj = transform.FindChild("Observation").gameObject;
			}

			// P07-01. 지도에서 Observe 화면으로 갈 때 FrameMarker가 인식되어 있으면 바로 trackingFound를 수행해주고
			if(string.IsNullOrEmpty(byJigsawObjName))
			{
				if(vuforiaHandler.TopFrontTrackingObj != null)
				{
					// A marker already in front of the camera is handled at once instead of
					// waiting for the next tracking event.
					StartCoroutine("PostTrackingFound", vuforiaHandler.TopFrontTrackingObj);
				}
			}
			else // 직소->middle->observe 화면으로 들어옴.
			{
				StartCoroutine("PostTrackingFoundEx", byJigsawObjName);
				// Cleared after use, so the next enable falls back to the tracked marker.
				byJigsawObjName = null;
			}
		}

		protected override IEnumerator TestLocalModelsPostTrackingFound(GameObject obj)
		{
			string targetName;
			bool result = trackingObjDictionary.TryGetValue(obj.name, out targetName);
			if(result == false)
			{
				Debug.LogError("trackingObjDictionary.TryGetValue() failed key:" + obj.name);
				yield break;
			}
			
			string path = string.Empty;

			path = "Prefabs(Models)/DomesticApp/Domestic/" + targetName;

			GameObject childObj = UIUtilities.UICreation(observationObj, path);
			childObj.name = targetName;
			// Moves the model and all its children onto this object's layer.
			UIUtilities.ChangeLayersRecursively(childObj.transform, gameObject.layer);

			if(currentObj != null)
			{
				// The earlier model is destroyed only after the new one exists, so currentObj
				// always refers to a single model.
				UIUtilities.UIDestroy(currentObj);
			}
			currentObj = childObj;
			yield return null;
		}
	}
}
