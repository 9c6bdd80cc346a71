/*
 * Chooses and loads the terrain for the current category. PostAwake waits until
 * AssetBundleXmlParser reports that parsing is done, then maps the category to a prefab field and
 * a bundle name. When GartaLinConfig.TestLocalModels is set it creates the prefab under this
 * object; otherwise it downloads the named asset bundle and passes LoadListener as the callback.
 * Dinosaurs and Birds reuse the inherited terrainPrefab, and Critters, Insects and Beetles share
 * terrainLandPrefab.
 */
using UnityEngine;
using System.Collections;
using GartaLin;

namespace PictureBook
{
    public class TerrainHandlerEx : TerrainHandler
    {
        /// <summary>
        /// These prefab fields are read only on the local path, when GartaLinConfig.TestLocalModels
        /// is true.
        /// </summary>
        public GameObject terrainDomesticPrefab;
        public GameObject terrainForestPrefab;
        public GameObject terrainLandPrefab;
        public GameObject terrainSafariPrefab;
        public GameObject terrainUnderWaterPrefab;
        /// <summary>
        /// PostAwake sets these two together: tmpPrefab for the local path and terrainName for the
        /// bundle download.
        /// </summary>
        private GameObject tmpPrefab;
        private string terrainName;

        protected override void Awake()
        {
            base.Awake();

        }
        
        protected override IEnumerator PostAwake()
        {
            // Yields once per frame until the asset-bundle parse is done, so no terrain is chosen
            // before that.
            while(!AssetBundleXmlParser.ParsingDone) {
                yield return null;
            }

            if(PictureBookConfig.Category == PictureBookConfig._Category.Dinosaurs) {
                tmpPrefab = terrainPrefab;
                terrainName = "TerrainIsland";
            }
            else if (PictureBookConfig.Category == PictureBookConfig._Category.Safari) {
                tmpPrefab = terrainSafariPrefab;
                terrainName = "TerrainSafari";
            }
            else if (PictureBookConfig.Category == PictureBookConfig._Category.Domestic) {
                tmpPrefab = terrainDomesticPrefab;
                terrainName = "TerrainDomestic";
            }
            else if (PictureBookConfig.Category == PictureBookConfig._Category.Birds) {
                tmpPrefab = terrainPrefab;
                terrainName = "TerrainIsland";
            }
            else if (PictureBookConfig.Category == PictureBookConfig._Category.Critters) {
                tmpPrefab = terrainLandPrefab;
                terrainName = "TerrainLand";
            }
            else if (PictureBookConfig.Category == PictureBookConfig._Category.Wild) {
                tmpPrefab = terrainForestPrefab;
                terrainName = "TerrainForest";
            }   
            else if (PictureBookConfig.Category == PictureBookConfig._Category.Insects) {
                tmpPrefab = terrainLandPrefab;
                terrainName = "TerrainLand";
            }           
            else if (PictureBookConfig.Category == PictureBookConfig._Category.Beetles) {
                tmpPrefab = terrainLandPrefab;
                terrainName = "TerrainLand";
            }
            else if (PictureBookConfig.Category == PictureBookConfig._Category.Sealife) {
                tmpPrefab = terrainUnderWaterPrefab;
                terrainName = "TerrainUnderWater";
            }
            else if (PictureBookConfig.Category == PictureBookConfig._Category.Planets) {
                // Planets has no terrain and ends the coroutine without loading anything.
                yield break;
            }
            else {
                // Category All (the AR modes) has no terrain: going on would fetch a null bundle
                // name, throw, and leave input locked.
                Debug.LogError(string.Empty);
                yield break;
            }

            if(GartaLinConfig.TestLocalModels) {
                // Makes a copy of the chosen prefab and puts it under this handler's transform.
                terrainObj = Instantiate(tmpPrefab) as GameObject;
                terrainObj.transform.parent = this.transform;
            }
            else {
                // The coroutine waits for the download to finish. LoadListener is the callback
                // passed along with the bundle name, for example "TerrainUnderWater" for Sealife.
                yield return StartCoroutine(GlobalObjectUtilities.AssetBundleMngr.DownloadAssetBundle(terrainName, LoadListener));
            }
        }

        

        protected override void Start()
        {
            base.Start();
        }

        protected override void Update()
        {
            base.Update();
        }
    }
}
