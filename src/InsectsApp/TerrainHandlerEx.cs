/*
 * Creates the terrain once the asset-bundle XML is parsed. In test mode it instantiates the local
 * prefab under this object; otherwise it downloads the TerrainLand bundle.
 */
using System.Collections;
using UnityEngine;

using GartaLin;

namespace InsectsApp
{
  public class TerrainHandlerEx : TerrainHandler
  {
    // ---------- Unity Methods ----------
    protected override IEnumerator PostAwake()
    {
      
      while (!AssetBundleXmlParser.ParsingDone)
        yield return null;

      if (GartaLinConfig.TestLocalModels) {
        terrainObj = Instantiate(terrainPrefab) as GameObject;
        terrainObj.transform.parent = transform;
      }
      else
        yield return StartCoroutine(GlobalObjectUtilities.AssetBundleMngr.DownloadAssetBundle("TerrainLand", LoadListener));
    }
  }
}
