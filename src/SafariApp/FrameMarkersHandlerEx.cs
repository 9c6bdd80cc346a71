/*
 * Activates a frame marker for each safari data entry and maps the marker's name to the entry's
 * name. When a marker is found, PostTrackingFound puts the entry's model under it, either
 * downloaded as a bundle or, with TestLocalModels, created from a local prefab. It then applies
 * the AR scale and blob shadow, records the model in foundObjDictionary and notifies listeners,
 * showing it only outside observe and jigsaw mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using GartaLin;

namespace SafariApp
{
	public class FrameMarkersHandlerEx : FrameMarkersHandler
	{
		protected override void Initialize()
		{
			List<BaseXmlParser._XmlData> xmlList = SafariXmlParser.Instance.DataList;
			for (int i = 0; i < xmlList.Count; ++i)
			{
				int id = xmlList[i].FrameMarkerID;
				trackingObjDictionary.Add("FrameMarker" + id, xmlList[i].Name);

				// Each listed marker ID needs a child named FrameMarker plus that ID under this
				// object.
				this.transform.FindChild("FrameMarker" + id).gameObject.SetActive(true);
			}
		}

		protected override IEnumerator PostTrackingFound(GameObject obj)
		{
			Debug.Log("PostTrackingFound()");

			if (Debug.isDebugBuild && obj != vuforiaHandler.TopFrontTrackingObj)
			{
				Debug.LogError(string.Empty);
			}

			string assetBundleNameString;
			if (!trackingObjDictionary.TryGetValue(obj.name, out assetBundleNameString))
			{
				Debug.LogError("trackingObjDictionary.TryGetValue() failed key:" + obj.name);
				yield break;
			}

			// The key is reserved with null while the model loads and holds the model once it is
			// placed.
			foundObjDictionary.Add(obj.name, null);

			if (GartaLinConfig.TestLocalModels == true)
			{
				yield return StartCoroutine("TestLocalModelsPostTrackingFound", obj);
			}
			else
			{
				AssetBundleManager abm = GlobalObjectUtilities.AssetBundleMngr;
				yield return StartCoroutine(abm.DownloadAssetBundle(assetBundleNameString, LoadListener, obj.GetInstanceID()));
			}

			// The model is taken as the marker's first child, named after its data entry, so the
			// scale lookup by its name finds that entry.
			GameObject childObj = obj.transform.GetChild(0).gameObject;
			childObj.transform.localScale = BaseXmlParser.GetScaleProperty(childObj.name).AR;

			foundObjDictionary[obj.name] = childObj;
			NotifyTrackingFound(obj);

			Transform projectorT = childObj.transform.FindChild("Blob Shadow Projector");
			if (projectorT != null)
			{
				if (projectorT.GetComponent<Projector>().enabled == true)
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

			if (GlobalObjectUtilities.ObserveViewMode == true || GlobalObjectUtilities.JigsawMode == true)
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
				Debug.LogWarning("trackingObjDictionary.TryGetValue() failed key:" + obj.name);
				yield break;
			}

			string path = string.Empty;
			path = "Prefabs(Models)/SafariApp/Safari/" + name;
			GameObject childObj = UIUtilities.UICreation(obj, path);
			childObj.SetActive(false);

			childObj.name = name;

			yield return null;
		}

	}
}
