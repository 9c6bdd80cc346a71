/*
 * Creates the Domestic terrain once the asset-bundle configuration has been parsed, either from
 * the local prefab or by downloading the terrain bundle.
 */
namespace DomesticApp
{
	using UnityEngine;
	using System.Collections;
	using GartaLin;
	
	public class TerrainHandlerEx : TerrainHandler
	{
		protected override IEnumerator PostAwake()
		{
			while(AssetBundleXmlParser.ParsingDone == false)
			{
				yield return null;
			}

			if(GartaLinConfig.TestLocalModels)
			{
				// The local test path instantiates the prefab and parents it under this object.
				terrainObj = Instantiate(terrainPrefab) as GameObject;			
				terrainObj.transform.parent = transform;
			}
			else
			{
				yield return StartCoroutine(GlobalObjectUtilities.AssetBundleMngr.DownloadAssetBundle("TerrainDomestic",
					new AssetBundleHandler.LoadListener(LoadListener), 0));
			}
		}
	}
}
