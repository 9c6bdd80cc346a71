/*
 * Links beetle frame markers to beetle models. Initialize registers and activates one marker per
 * parsed beetle. PostTrackingFound loads the model for a newly tracked marker from local prefabs
 * or an asset bundle, then scales it, records it in foundObjDictionary, notifies listeners and
 * sets up its shadow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PictureBook;
using GartaLin;

namespace BeetlesApp
{
	public class FrameMarkersHandlerEx : FrameMarkersHandler 
	{
		protected override void Initialize()
		{
			List<BaseXmlParser._XmlData> list = BeetlesXmlParser.Instance.DataList;
			for (int i = 0; i < list.Count; i++)
			{
				int id = list[i].FrameMarkerID;
				// Keys are "FrameMarker" plus the ID, e.g. ID 5 gives "FrameMarker5", which must
				// also name a child of this transform; DataList must already be filled.
				trackingObjDictionary.Add("FrameMarker" + id, list[i].Name);
				transform.FindChild("FrameMarker"+id).gameObject.SetActive(true);
			}
		}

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

			string name;
			if (!trackingObjDictionary.TryGetValue(obj.name, out name))
			{
				Debug.LogError("trackingObjDictionary.TryGetValue() failed key:"+obj.name);
				yield break;
			}
			// The null placeholder is replaced by the model once it is loaded; Add throws if the
			// key is already present.
			foundObjDictionary.Add(obj.name, null);

			if (GartaLinConfig.TestLocalModels)
			{
				yield return StartCoroutine("TestLocalModelsPostTrackingFound", obj);
			}
			else
			{
				AssetBundleManager abm = GlobalObjectUtilities.AssetBundleMngr;
				yield return StartCoroutine(
					abm.DownloadAssetBundle(name, LoadListener, 
					                        obj.GetInstanceID())
					);
			}

			// The loaded model is taken as the first child, and its name must match a
			// configuration Name for the scale lookup.
			GameObject childObj = (obj.transform.GetChild(0)).gameObject;
			childObj.transform.localScale = 
				BaseXmlParser.GetScaleProperty(childObj.name).AR;
			
			foundObjDictionary[obj.name] = childObj;
			NotifyTrackingFound(obj);

			Transform projectorT = childObj.transform.FindChild("Blob Shadow Projector");
			if (projectorT != null)
			{
				if (projectorT.GetComponent<Projector>().enabled)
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

			// Observe and jigsaw modes keep the model hidden.
			if (GlobalObjectUtilities.ObserveViewMode || GlobalObjectUtilities.JigsawMode)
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
			string name;
			if (!trackingObjDictionary.TryGetValue(obj.name, out name))
			{
				Debug.LogWarning("trackingObjDictionary.TryGetValue() failed key:"+obj.name);
				yield break;
			}

			string path = string.Empty;
			path = "Prefabs(Models)/BeetlesApp/Beetles/" + name;

			GameObject childObj = UIUtilities.UICreation(obj, path);
			// Created hidden and named after the config entry, so PostTrackingFound can look up
			// its scale and decide its visibility.
			childObj.SetActive(false);
			childObj.name = name;
			yield return null;
		}
	}
}
