/*
 * Runs the main menu for the WildApp product and starts the chosen app mode. Awake resets the run
 * mode to InitMode and starts PostAwake. AppModeItemSelected sets the run mode from the chosen
 * item, blocks input and shows the activity indicator. It then makes sure the needed parsers exist
 * on the shared data object and starts StartGartaLin, which waits for parsing and loads level 2.
 */
using UnityEngine;
using System.Collections;

using GartaLin;

namespace WildApp
{
	public class MainMenuHandlerEx : MainMenuHandler
	{
		protected override void Awake () {

			
			Debug.LogWarning("MainMenuHandler.Awake(), GartaLinConfig.Product:" + GartaLinConfig.Product + ", AppRunMode:" + GartaLinConfig.appRunMode);
				
			// The run mode is a static setting, so it is reset on each menu load to keep the mode
			// picked earlier from carrying over.
			GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.InitMode;
			
			if (GartaLinConfig.Product == GartaLinConfig._Product.WildApp)
			{
			}
			else
			{
				Debug.LogError("Unhandled GartaLinConfig.Product:"+GartaLinConfig.Product);
			}

            IT_GestureEx.OnDisabledUserInteractionE += OnDisabledUserInteractionE;
			
			StartCoroutine("PostAwake");
		}

        protected override IEnumerator StartGartaLin(string name)
        {
            yield return null;

            if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
            {
                while (!ImageTargetXmlParser.Instance.ParsingDone)
                {
                    yield return new WaitForSeconds(0.1f);
                }

                // On Android, streaming assets sit inside the package and cannot be read with File
                // APIs. Both dataset files are therefore fetched with WWW and written to the
                // persistent data path.
                if (Application.platform == RuntimePlatform.Android)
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

            while (!WildXmlParser.Instance.ParsingDone)
            {
                yield return null;
            }
           
            // Level 2 is loaded only once the animal data has been parsed.
            StartCoroutine(AssetBundleHandler.WWWLoadLevel(2));
        }
		

		
		public override void AppModeItemSelected(int appModeId)
		{
		    Debug.LogWarning("MainMenuHandlerEx.AppModeItemSelected(), appModeId:" + appModeId);

		    // Input is blocked and the indicator is shown before the parsers start loading.
		    IT_GestureEx.DisableUserInteraction = true;
		    Handheld.StartActivityIndicator();
		
		    GameObject dataObj = GlobalObjectUtilities.DataObject;
		
		    if (appModeId == 0)
		    {
		        GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.Normal;
		
		        // The Instance check keeps a second parser component from being added when one
		        // already exists.
		        if (WildXmlParser.Instance == null)
		            dataObj.AddComponent<WildXmlParser>();
		    }
		    else if (appModeId == 1)
		    {
		        GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.ARMarkerMode;
		
		        if (WildXmlParser.Instance == null)
		            dataObj.AddComponent<WildXmlParser>();
		    }
		    else if (appModeId == 2)
		    {
		        // Image-target mode needs the image target parser as well as the animal parser,
		        // and StartGartaLin waits on both.
		        GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.ARImageMode;
		
		        if (ImageTargetXmlParser.Instance == null)
		            dataObj.AddComponent<ImageTargetXmlParser>();
		
		        if (WildXmlParser.Instance == null)
		            dataObj.AddComponent<WildXmlParser>();
		    }
		    else
		    {
		        Debug.LogError("Unexpected case occured!!!!, appModeId:" + appModeId);
		    }
		
		    StartCoroutine("StartGartaLin", "GartaLin");
		}
	}
}
