/*
 * Links each parsed Domestic entry to its frame-marker child object and, when a marker is tracked,
 * loads the animal model under it. Initialize reads DomesticXmlParser's DataList, so parsing must
 * be done first. PostTrackingFound loads the model from a local prefab or an asset bundle, sets
 * its scale and shadow, and shows or hides it according to the current view mode.
 */
namespace DomesticApp
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using GartaLin;
	
	public class FrameMarkersHandlerEx : FrameMarkersHandler
	{
		protected override void Initialize ()
		{
			List<BaseXmlParser._XmlData> dataList = DomesticXmlParser.Instance.DataList;
			for(int i = 0; i < dataList.Count; ++i)
			{
				int frame_marker_id = dataList[i].FrameMarkerID;

				// Keys are child names such as "FrameMarker5" for marker ID 5, and values are
				// entry names used to load the model. A duplicate marker ID makes Add throw.
				trackingObjDictionary.Add("FrameMarker" + frame_marker_id, dataList[i].Name);
				transform.FindChild("FrameMarker" + frame_marker_id).gameObject.SetActive(true);
			}
		}

		protected override IEnumerator PostTrackingFound(GameObject obj)
		{
			Debug.Log("PostTrackingFound()");
			if(Debug.isDebugBuild && (obj != vuforiaHandler.TopFrontTrackingObj))
			{
				Debug.LogError(string.Empty);
			}
			
			string targetName;
			bool result = trackingObjDictionary.TryGetValue(obj.name, out targetName);
			if(result == false)
			{
				Debug.LogError("trackingObjDictionary.TryGetValue() failed key:" + obj.name);
				yield break;
			}
			// Reserves the slot with null while loading; the model is stored once the child
			// exists.
			foundObjDictionary.Add(obj.name, null);

			if(GartaLinConfig.TestLocalModels)
			{
				yield return StartCoroutine("TestLocalModelsPostTrackingFound", obj);
			}
			else
			{
				AssetBundleManager abm = GlobalObjectUtilities.AssetBundleMngr;
				yield return StartCoroutine(abm.DownloadAssetBundle(targetName,
					new AssetBundleHandler.LoadListener(LoadListener), obj.GetInstanceID()));
			}

			// The load step is expected to leave the model as the marker object's first child.
			GameObject childObj = obj.transform.GetChild(0).gameObject;

			// apply scale
			childObj.transform.localScale = BaseXmlParser.GetScaleProperty(childObj.name).AR;

			foundObjDictionary[obj.name] = childObj;
			NotifyTrackingFound(obj);

			// Apply shadows
			Transform projectorT = childObj.transform.FindChild("Blob Shadow Projector");

			if(projectorT != null)
			{
				if(projectorT.GetComponent<Projector>().enabled)
				{
					Debug.LogError(string.Empty);
				}
				// The projector is enabled only after ShadowHandler is attached.
				projectorT.gameObject.AddComponent<ShadowHandler>();
				projectorT.GetComponent<Projector>().enabled = true;
			}
			else
			{
				Debug.LogError("There is no Blob Shadow Projector!!!!!!!!!!!!!!");
			}

			if(GlobalObjectUtilities.ObserveViewMode || GlobalObjectUtilities.JigsawMode)
			{
				childObj.SetActive(false);
			}
			else
			{
				childObj.SetActive(true);
			}
		}

		protected override IEnumerator TestLocalModelsPostTrackingFound(GameObject obj)
		{
			string targetName;
			bool result = trackingObjDictionary.TryGetValue(obj.name, out targetName);
			if(result == false)
			{
				Debug.LogWarning("trackingObjDictionary.TryGetValue() failed key:" + obj.name);
				yield break;
			}

			string path = string.Empty;

			path = "Prefabs(Models)/DomesticApp/Domestic/" + targetName;

			// Created inactive; PostTrackingFound activates it later according to the view mode.
			GameObject childObj = UIUtilities.UICreation(obj, path);
			childObj.SetActive(false);
			childObj.name = targetName;
			
			yield return null;

		}
	}
}
