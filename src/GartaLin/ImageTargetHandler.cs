using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GartaLin
{
	/// <summary>
	/// Target handler of the image-target root: one child per entry of the image-target data that this
	/// product's root holds, named after the entry (the base list is shared by several products). A found target shows the model named by the entry's trackable (the image's
	/// name in the dataset) at its AR scale times the entry's BaseScale.
	/// </summary>
	public class ImageTargetHandler : BaseTargetHandler
	{
		#region Functions
		protected override void Initialize()
		{
			List<BaseXmlParser._XmlData> dataList = ImageTargetXmlParser.Instance.DataList;
			for(int i = 0; i < dataList.Count; ++i)
			{
				trackingObjDictionary.Add(dataList[i].Name, ImageTargetXmlParser.GetTrackableName(dataList[i].Name));
				Transform target = transform.FindChild(dataList[i].Name);
				if(target != null)
				{
					target.gameObject.SetActive(true);
				}
			}
		}

		protected override IEnumerator PostTrackingFound(GameObject obj)
		{
			Debug.LogWarning("GartaLin.ImageTargetHandler.PostTrackingFound(), obj.name:" + obj.name);

			string objName;
			if(trackingObjDictionary.TryGetValue(obj.name, out objName) == false)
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
				yield return StartCoroutine(abm.DownloadAssetBundle(objName, LoadListener, obj.GetInstanceID()));
			}

			GameObject childObj = obj.transform.GetChild(0).gameObject;

			int index = ImageTargetXmlParser.IndexDictionary[obj.name];
			float baseScale = ((ImageTargetXmlParser.XmlData)ImageTargetXmlParser.Instance.DataList[index]).BaseScale;
			childObj.transform.localScale = BaseXmlParser.GetScaleProperty(childObj.name).AR * baseScale;

			foundObjDictionary[obj.name] = childObj;
			NotifyTrackingFound(obj);

			// The shadow projector is turned on once ShadowHandler has set it up.
			Transform projectorT = childObj.transform.FindChild("Blob Shadow Projector");
			projectorT.gameObject.AddComponent<ShadowHandler>();
			projectorT.GetComponent<Projector>().enabled = true;

			// In observe or jigsaw mode the model stays loaded but hidden.
			childObj.SetActive(!(GlobalObjectUtilities.ObserveViewMode || GlobalObjectUtilities.JigsawMode));
		}

		protected override IEnumerator TestLocalModelsPostTrackingFound(GameObject obj)
		{
			string objName = trackingObjDictionary[obj.name];

			GameObject childObj = UIUtilities.UICreation(obj, "Prefabs(Models)/BaseApp/Dinosaurs/" + objName);
			childObj.name = objName;

			yield return null;
		}
		#endregion Functions
	}
}
