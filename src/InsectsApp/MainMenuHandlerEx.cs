/*
 * Drives the main menu. Awake resets the run mode to InitMode, subscribes to the gesture-disabled
 * event and starts PostAwake. When the user picks a mode, AppModeItemSelected blocks input, shows
 * the activity indicator, sets the run mode and adds any missing parsers to the shared data
 * object. It then starts StartGartaLin, which waits for parsing before loading level 2. In image
 * mode on Android, StartGartaLin first copies the image target dataset.
 */
using UnityEngine;
using System.Collections;

using GartaLin;

namespace InsectsApp
{
	public class MainMenuHandlerEx : MainMenuHandler 
	{

		public MainMenuHandlerEx() : base() 
		{
		
		}

		protected override void Awake()
		{
			Debug.LogWarning("MainMenuHandler.Awake(), GartaLinConfig.Product:" + GartaLinConfig.Product + ", AppRunMode:" + GartaLinConfig.appRunMode);
			// Each visit to the menu starts from InitMode, so run-mode checks see no earlier
			// choice until a mode item is selected.
			GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.InitMode;
			
			if(GartaLinConfig.Product == GartaLinConfig._Product.InsectsApp)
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
			
			// In image mode, the image target data must finish parsing before the dataset files
			// are copied. The wait polls every 0.1 seconds.
			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
				while(!ImageTargetXmlParser.Instance.ParsingDone)
				{
					yield return new WaitForSeconds(0.1f);
				}

				// On Android the streaming assets path lies inside the package and cannot be read
				// through System.IO. The xml and dat files are therefore fetched with WWW and
				// written to persistentDataPath under the same names.
				if(Application.platform == RuntimePlatform.Android)
				{
					string uriOfDatasetInObb = Application.streamingAssetsPath + "/QCAR/GartaLin_trademark.xml";
					WWW www = new WWW(uriOfDatasetInObb);
					yield return www;
					System.IO.File.WriteAllBytes( Application.persistentDataPath + "/GartaLin_trademark.xml", www.bytes);
					
					uriOfDatasetInObb = Application.streamingAssetsPath + "/QCAR/GartaLin_trademark.dat";
					www = new WWW(uriOfDatasetInObb);
					yield return www;
					System.IO.File.WriteAllBytes( Application.persistentDataPath + "/GartaLin_trademark.dat", www.bytes);
				}
			}

			while(!InsectsXmlParser.Instance.ParsingDone)
			{
				yield return null;
			}


			
			// Loads level index 2 only after the insect data is parsed, so scene scripts find a
			// filled data list.
			StartCoroutine(AssetBundleHandler.WWWLoadLevel(2));
		}

		public override void AppModeItemSelected(int appModeId)
		{
			Debug.LogWarning("MainMenuHandlerEx.AppModeItemSelected(), appModeId:" + appModeId);

			IT_GestureEx.DisableUserInteraction = true;
			Handheld.StartActivityIndicator();
			
			GameObject obj = GlobalObjectUtilities.DataObject;
			
			if(appModeId == 0) // AppMode 0, Normal
			{
				GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.Normal;
				
				// A parser is added only when no instance exists. Selecting a mode again therefore
				// does not add a second parser component.
				if(InsectsXmlParser.Instance == null)
				{
					obj.AddComponent<InsectsXmlParser>();
				}
			}
			else if(appModeId == 1) // AppMode 1, AR (Marker)
			{
				GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.ARMarkerMode;
				
				if(InsectsXmlParser.Instance == null)
				{
					obj.AddComponent<InsectsXmlParser>();
				}
			}
			else if(appModeId == 2) // AppMode 2, AR (Image)
			{
				GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.ARImageMode;
				
				if(ImageTargetXmlParser.Instance == null)
				{
					obj.AddComponent<ImageTargetXmlParser>();
				}
				
				if(InsectsXmlParser.Instance == null)
				{
					obj.AddComponent<InsectsXmlParser>();
				}
			}
			else
			{
				// An unknown id leaves the run mode at InitMode, and StartGartaLin below still
				// starts.
				Debug.LogError("Unexpected case occured!!!!, appModeId:" + appModeId);
			}

			StartCoroutine("StartGartaLin", "GartaLin");
		}
		
	}
}
