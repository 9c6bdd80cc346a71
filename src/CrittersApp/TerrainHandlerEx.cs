/*
 * Waits for the asset-bundle XML, then either instantiates the local terrain prefab under this
 * object or downloads the "TerrainLand" bundle with id 0, leaving the result to LoadListener.
 */
using UnityEngine;
using System;
using System.Collections;

using GartaLin;

namespace CrittersApp
{
	public class TerrainHandlerEx : TerrainHandler
	{
		protected override IEnumerator PostAwake()
		{
			while (!AssetBundleXmlParser.ParsingDone)
			{
				yield return null;
			}
			
			if (GartaLinConfig.TestLocalModels)
			{
				terrainObj = UnityEngine.Object.Instantiate(terrainPrefab) as GameObject;
				terrainObj.transform.parent = this.transform;
			}
			else
			{
				//xmlName可随便设置
				yield return StartCoroutine(
					GlobalObjectUtilities.AssetBundleMngr.DownloadAssetBundle("TerrainLand", 
					                                                          LoadListener, 
					                                                          0));
			}
		}
	}
}
