using UnityEngine;
using System.Collections;
using GartaLin;

namespace SealifeApp {

/// <summary>
/// The underwater terrain comes from a local prefab in test mode and otherwise from the
/// TerrainUnderWater bundle.
/// </summary>
public class TerrainHandlerEx : TerrainHandler {
	protected override IEnumerator PostAwake () {
		while(AssetBundleXmlParser.ParsingDone == false) yield return null;
		
		if(GartaLinConfig.TestLocalModels) {
			terrainObj = Instantiate(terrainPrefab) as GameObject;
			terrainObj.transform.parent = transform;
		} else {
			yield return StartCoroutine( GlobalObjectUtilities.AssetBundleMngr.DownloadAssetBundle("TerrainUnderWater", LoadListener, 0) );
		} // End of else
	} // End of PostAwake()
} // End of TerrainHandlerEx class
} // End of namespace
