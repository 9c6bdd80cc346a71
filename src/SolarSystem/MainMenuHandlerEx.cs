/*
 * Drives the Solar System main menu. Awake puts the app in InitMode and starts the base PostAwake.
 * AppModeItemSelected turns a menu index into a run mode, adds the XML parser components that mode
 * needs and starts StartGartaLin. StartGartaLin waits for the parsers to finish, prepares the
 * image target dataset files on Android in image-target mode, and then loads scene 2.
 */
using UnityEngine;
using System.Collections;
using GartaLin;

namespace SolarSystem
{
    public class MainMenuHandlerEx : MainMenuHandler
	{
        protected override void Awake()
        {
            Debug.LogWarning("MainMenuHandler.Awake(), GartaLinConfig.Product:" + GartaLinConfig.Product + ", AppRunMode:" + GartaLinConfig.appRunMode);
            
            // Each visit to the menu resets the run mode, and a mode is set again only when an
            // item is chosen.
            GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.InitMode;

			if(GartaLinConfig.Product == GartaLinConfig._Product.SolarSystem)
			{
			}
			else 
			{
				Debug.LogError("Unhandled GartaLinConfig.Product:" + GartaLinConfig.Product);
			}
            
            IT_GestureEx.OnDisabledUserInteractionE += OnDisabledUserInteractionE;
            
            StartCoroutine("PostAwake");
        }

        protected override IEnumerator StartGartaLin(string name)
        {
            yield return null;
            
            // Image-target mode polls its parser every 0.1 seconds instead of every frame.
            if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
            {
                while(!ImageTargetXmlParser.Instance.ParsingDone)
                {
                    yield return new WaitForSeconds(0.1f);
                }

                // On Android the streaming assets folder sits inside the application package and
                // can only be read through WWW, so the dataset .xml and .dat are copied to
                // persistentDataPath as ordinary files.
                if(Application.platform == RuntimePlatform.Android)
                {
                    string uriOfDatasetInObb = Application.streamingAssetsPath + "/QCAR/GartaLin_trademark.xml";
                    WWW www = new WWW(uriOfDatasetInObb);
                    yield return www;
                    System.IO.File.WriteAllBytes(Application.persistentDataPath + "/GartaLin_trademark.xml", www.bytes);
                    
                    uriOfDatasetInObb = Application.streamingAssetsPath + "/QCAR/GartaLin_trademark.dat";
                    www = new WWW(uriOfDatasetInObb);
                    yield return www;
                    System.IO.File.WriteAllBytes(Application.persistentDataPath + "/GartaLin_trademark.dat", www.bytes);
                }
            }

            while(!SolarSystemXmlParser.Instance.ParsingDone)
            {
                yield return null;
            }

            // Scene 2 loads only after SolarSystemXmlParser has finished.
            StartCoroutine(AssetBundleHandler.WWWLoadLevel(2));
        }
        
        public override void AppModeItemSelected(int appModeId)
		{
            Debug.LogWarning("MainMenuHandlerEx.AppModeItemSelected(), appModeId:" + appModeId);
            
            // Input is blocked and a spinner is shown while the chosen mode loads.
            IT_GestureEx.DisableUserInteraction = true;
    		Handheld.StartActivityIndicator();
    		
            GameObject dataObj = GlobalObjectUtilities.DataObject;
            
            // Index 0 is Normal, 1 is AR marker and 2 is AR image; a parser is added to the shared
            // data object only while its Instance is still null, so repeat selections reuse the
            // existing one.
            if(appModeId == 0)
            {
                GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.Normal;
                if(SolarSystemXmlParser.Instance == null)
                {
                    dataObj.AddComponent<SolarSystemXmlParser>();
                }
            }
            else if(appModeId == 1)
            {
                GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.ARMarkerMode;
                if(SolarSystemXmlParser.Instance == null)
                {
                    dataObj.AddComponent<SolarSystemXmlParser>();
                }
            }
            else if(appModeId == 2)
            {
                GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.ARImageMode;
                if(ImageTargetXmlParser.Instance == null)
                {
                    dataObj.AddComponent<ImageTargetXmlParser>();
                }
                if(SolarSystemXmlParser.Instance == null)
                {
                    dataObj.AddComponent<SolarSystemXmlParser>();
                }
            }
            else
            {
                // An unknown index leaves the run mode unchanged, and StartGartaLin still runs.
                Debug.LogError("Unexpected case occured!!!!, appModeId:" + appModeId);
            }

		    StartCoroutine("StartGartaLin", "GartaLin");
        }
    }
}
