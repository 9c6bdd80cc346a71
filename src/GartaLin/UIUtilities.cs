using UnityEngine;

namespace GartaLin
{
	public static class UIUtilities
	{
		#region Creation
		/// <summary>
		/// Loads the prefab at resourcesPath under Resources and creates it under parent.
		/// </summary>
		public static GameObject UICreation(this GameObject parent, string resourcesPath)
		{
			GameObject prefab = Resources.Load(resourcesPath) as GameObject;
			if(prefab == null)
			{
				Debug.LogError("UIUtilities.UICreation(), no prefab at:" + resourcesPath);
				return null;
			}
			
			return UICreation(parent, prefab);
		}
		
		/// <summary>
		/// Creates prefab under parent, keeping the prefab's local position, rotation and scale.
		/// </summary>
		public static GameObject UICreation(this GameObject parent, GameObject prefab)
		{
			GameObject obj = Object.Instantiate(prefab) as GameObject;
			Transform t = obj.transform;
			t.parent = parent.transform;
			t.localPosition = prefab.transform.localPosition;
			t.localRotation = prefab.transform.localRotation;
			t.localScale = prefab.transform.localScale;
			
			return obj;
		}
		
		public static void UIDestroy(GameObject obj)
		{
			if(obj != null)
			{
				Object.Destroy(obj);
			}
		}
		#endregion Creation
		
		#region Layers
		public static void ChangeLayersRecursively(Transform root, int layer)
		{
			root.gameObject.layer = layer;
			foreach(Transform child in root)
			{
				ChangeLayersRecursively(child, layer);
			}
		}
		#endregion Layers
	}
}
