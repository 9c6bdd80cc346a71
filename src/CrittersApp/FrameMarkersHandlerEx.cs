/*
 * Maps each critter's frame marker to its XML name and, once a marker is tracked, loads the
 * matching model from a local prefab or an asset bundle. Initialize fills trackingObjDictionary
 * and activates the marker children. PostTrackingFound reads that dictionary and records the
 * marker in foundObjDictionary with a null placeholder. After the load it stores the model child,
 * sets its AR scale, hooks up the blob shadow and shows or hides the model by view mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using GartaLin;
namespace CrittersApp
{
	public class FrameMarkersHandlerEx : FrameMarkersHandler
	{
		protected override void Initialize()
		{
			List<BaseXmlParser._XmlData> dataList = CrittersXmlParser.Instance.DataList;
			for (int i=0; i<dataList.Count; i++)
			{
				int id = dataList[i].FrameMarkerID;
				// Keys are "FrameMarker" plus the id, so id 7 gives "FrameMarker7", and a child
				// transform of that exact name must exist for the next line; a repeated id makes
				// Add throw.
				trackingObjDictionary.Add("FrameMarker" + id, dataList[i].Name);
				transform.FindChild("FrameMarker" + id).gameObject.SetActive(true);
			}
		}//Initialize
		
		protected override IEnumerator PostTrackingFound(GameObject obj)
		{
			Debug.Log("PostTrackingFound()");
			if (Debug.isDebugBuild)
			{
				if (obj != vuforiaHandler.TopFrontTrackingObj)
				{
					Debug.LogError(string.Empty);
				}
			}
			
			string xmlName;
			if (!trackingObjDictionary.TryGetValue(obj.name, out xmlName))
			{
				Debug.LogError("trackingObjDictionary.TryGetValue() failed key:" + obj.name);
				yield break;
			}
			// The null value marks the marker as found while its model is still loading and is
			// replaced once the child exists; Add throws if this marker is already recorded.
			foundObjDictionary.Add(obj.name, null);
			
			if (GartaLinConfig.TestLocalModels)
			{
				yield return StartCoroutine("TestLocalModelsPostTrackingFound", obj);
			}
			else
			{
				AssetBundleManager abm = GlobalObjectUtilities.AssetBundleMngr;
				yield return StartCoroutine(abm.DownloadAssetBundle(xmlName, 
				                                                    LoadListener, 
				                                   					obj.GetInstanceID()));
			}
			// Both load paths must leave the model as the marker's first child before this point.
			GameObject childObj = obj.transform.GetChild(0).gameObject;
			
			childObj.transform.localScale = BaseXmlParser.GetScaleProperty(childObj.name).AR;
			foundObjDictionary[obj.name] = childObj;
			NotifyTrackingFound(obj);
			
			Transform projectorT = childObj.transform.FindChild("Blob Shadow Projector");
			if (projectorT != null)
			{
				if ((projectorT.GetComponent<Projector>()).enabled)
				{
					Debug.LogError(string.Empty);
				}
				projectorT.gameObject.AddComponent<ShadowHandler>();
				projectorT.GetComponent<Projector>().enabled = true;
			} 
			else
			{
				Debug.LogError("There is no Blob Shadow Projector!!!!!!!!!!!!!!");
			}
			
			// The model stays hidden while observe view or jigsaw mode is active and is shown
			// otherwise.
			if (GlobalObjectUtilities.ObserveViewMode||
				GlobalObjectUtilities.JigsawMode)
			{
				childObj.SetActive(false);
			}
			else
			{
				childObj.SetActive(true);
			}
		}//PostTrackingFound
		
		protected override IEnumerator TestLocalModelsPostTrackingFound(GameObject obj)
		{
			string xmlName;
			if (!trackingObjDictionary.TryGetValue(obj.name, out xmlName))
			{
				Debug.LogWarning("trackingObjDictionary.TryGetValue() failed key:" + obj.name);
				yield break;
			}
			string path = string.Empty;
			path = "Prefabs(Models)/CrittersApp/Critters/" + xmlName;
			GameObject childObj = obj.UICreation(path);
			// The prefab is created inactive, and PostTrackingFound later activates it or keeps it
			// hidden depending on the view mode.
			childObj.SetActive(false);
			childObj.name = xmlName;
			
			yield return null;
		}//TestLocalModelsPostTrackingFound
	}
}
