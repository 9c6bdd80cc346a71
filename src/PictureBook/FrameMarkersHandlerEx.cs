namespace PictureBook
{
	using UnityEngine;
	using System.Collections;
	using GartaLin;
	
	/// <summary>
	/// Frame-marker handler of the picture book: maps the markers of every parsed category item to
	/// the item's name and downloads the model of a found marker. The model's name is what
	/// PictureBookXmlParser.GetCategory reads to pick the buttons and the player handler.
	/// </summary>
	public class FrameMarkersHandlerEx : FrameMarkersHandler
	{
		protected override void Initialize ()
		{
			// Needs the parsing of every category finished (the AR modes parse all ten); marker IDs
			// are unique across the category files. An entry with no child of its marker (the
			// whole solar system) is mapped but never found. Image-target entries, which share the
			// dictionary, have no marker.
			foreach(BaseXmlParser._XmlData data in PictureBookXmlParser.AllData)
			{
				if(!(data is PictureBookXmlParser.XmlData))
				{
					continue;
				}
				trackingObjDictionary.Add("FrameMarker" + data.FrameMarkerID, data.Name);
				Transform marker = transform.FindChild("FrameMarker" + data.FrameMarkerID);
				if(marker != null)
				{
					marker.gameObject.SetActive(true);
				}
			}
		}

		protected override IEnumerator PostTrackingFound(GameObject obj)
		{
			Debug.Log("PostTrackingFound()");
			
			string targetName;
			bool result = trackingObjDictionary.TryGetValue(obj.name, out targetName);
			if(result == false)
			{
				Debug.LogError("trackingObjDictionary.TryGetValue() failed key:" + obj.name);
				yield break;
			}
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

			GameObject childObj = obj.transform.GetChild(0).gameObject;

			// apply scale
			childObj.transform.localScale = BaseXmlParser.GetScaleProperty(childObj.name).AR;

			foundObjDictionary[obj.name] = childObj;
			NotifyTrackingFound(obj);

			// Apply shadows
			Transform projectorT = childObj.transform.FindChild("Blob Shadow Projector");
			if(projectorT != null)
			{
				// The projector is enabled only after ShadowHandler is attached.
				projectorT.gameObject.AddComponent<ShadowHandler>();
				projectorT.GetComponent<Projector>().enabled = true;
			}
			else
			{
				Debug.LogError("There is no Blob Shadow Projector!!!!!!!!!!!!!!");
			}

			// In observe or jigsaw mode the model stays loaded but hidden.
			childObj.SetActive(!(GlobalObjectUtilities.ObserveViewMode || GlobalObjectUtilities.JigsawMode));
		}

		protected override IEnumerator TestLocalModelsPostTrackingFound(GameObject obj)
		{
			string targetName = trackingObjDictionary[obj.name];

			GameObject childObj = UIUtilities.UICreation(obj, "Prefabs(Models)/PictureBook/"
				+ PictureBookXmlParser.GetCategory(targetName) + "/" + targetName);
			// Kept hidden; PostTrackingFound decides visibility after scaling.
			childObj.SetActive(false);
			childObj.name = targetName;
			
			yield return null;
		}
	}
}
