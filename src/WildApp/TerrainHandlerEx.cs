/*
 * Creates the forest terrain after the asset-bundle XML has been parsed, either from a local
 * prefab or by downloading the terrain bundle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using GartaLin;

namespace WildApp
{
    public class TerrainHandlerEx : TerrainHandler
    {
        protected override IEnumerator PostAwake()
        {
            // Polls once per frame until parsing is done, so the download only starts once the
            // bundle data is available.
            while (AssetBundleXmlParser.ParsingDone == false)
            {
                yield return null;
            }

            if (GartaLinConfig.TestLocalModels == true)
            {
                terrainObj = Instantiate(terrainPrefab) as GameObject;
                terrainObj.transform.parent = this.transform;
            }
            else
            {
                // ID 0 is passed because the terrain is not tied to a tracked object.
                yield return StartCoroutine(GlobalObjectUtilities.AssetBundleMngr.DownloadAssetBundle("TerrainForest", LoadListener, 0));
            }
        }
    }
}
