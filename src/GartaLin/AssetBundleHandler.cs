using UnityEngine;
using System.Collections;

namespace GartaLin
{
	/// <summary>
	/// Fetches asset bundles through the version cache and loads the scenes that the product
	/// configuration lists under SceneAssetBundles.
	/// </summary>
	public static class AssetBundleHandler
	{
		#region Download
		public delegate void LoadListener(string error, AssetBundle bundle, int listenerId);
		
		/// <summary>
		/// Reads the bundle at url, from the cache when this version is cached. The listener gets
		/// the error or the bundle, with listenerId unchanged, before this coroutine ends.
		/// </summary>
		public static IEnumerator DownloadAssetBundle(string url, int version, LoadListener listener, int listenerId)
		{
			Debug.LogWarning("AssetBundleHandler.DownloadAssetBundle(), url:" + url + ", version:" + version);
			
			WWW www = WWW.LoadFromCacheOrDownload(url, version);
			yield return www;
			
			if(!string.IsNullOrEmpty(www.error))
			{
				Debug.LogError("AssetBundleHandler.DownloadAssetBundle(), url:" + url + ", error:" + www.error);
				listener(www.error, null, listenerId);
			}
			else
			{
				listener(null, www.assetBundle, listenerId);
			}
		}
		#endregion Download
		
		#region LoadLevel
		/// <summary>
		/// Fetches the bundle of the scene listed with this index, then loads that scene by its
		/// name (by index when the product configuration does not list it).
		/// </summary>
		public static IEnumerator WWWLoadLevel(int index)
		{
			string name = ProductConfigXmlParser.GetLoadLevelNameByIndex(index);
			Debug.LogWarning("AssetBundleHandler.WWWLoadLevel(), index:" + index + ", name:" + name);
			
			if(name == null)
			{
				Application.LoadLevel(index);
				yield break;
			}
			
			string url = ProductConfigXmlParser.GetLoadLevelUrl(index);
			int version = ProductConfigXmlParser.GetLoadLevelVersion(index);
			
			while(!Caching.ready)
			{
				yield return null;
			}
			
			// The scene bundle stays loaded until the scene is built from it.
			WWW www = WWW.LoadFromCacheOrDownload(url, version);
			yield return www;
			
			if(!string.IsNullOrEmpty(www.error))
			{
				GlobalObjectUtilities.ErrorDlgObj.transform.FindChild("Label").GetComponent<UILabel>().text = www.error;
				GlobalObjectUtilities.ErrorDlgObj.SetActive(true);
				yield break;
			}
			
			AssetBundle bundle = www.assetBundle;
			Application.LoadLevel(name);
		}
		#endregion LoadLevel
	}
}
