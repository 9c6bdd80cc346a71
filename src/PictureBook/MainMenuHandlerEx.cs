/*
 * Runs the start menu and the move into the main scene. Awake resets the run mode to InitMode and
 * caches the category panel. Picking a mode either shows that panel (Normal) or, for the AR modes,
 * sets Category to All and starts loading. Picking a category sets PictureBookConfig.Category and
 * starts loading too. StartGartaLin makes sure the needed XML parsers exist and have finished
 * parsing; in image-target mode it also copies the tracking dataset on Android, then loads level
 * 2. The static appRunMode and Category set here are what the next scene's camera and item
 * generator read.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using GartaLin;


namespace PictureBook
{
    public class MainMenuHandlerEx : MainMenuHandler
    {
		#region FIELDS
		
		/// <summary>
		/// Whether this panel is active is what ProcessBackKey uses to decide where Back leads.
		/// </summary>
		private GameObject animalSelectionObj;
		
        #endregion
		
		
		#region LIFECYCLE_EVENT
		
		/// <summary>
		/// base.Awake is not called. The run mode is forced to InitMode each time the menu wakes,
		/// so a mode left over from an earlier visit does not carry into the menu.
		/// </summary>
		protected override void Awake()
		{
			Debug.LogWarning("MainMenuHandlerEx.Awake(), GartaLinConfig.Product:" + GartaLinConfig.Product + ", AppRunMode:" + GartaLinConfig.appRunMode);
			
			GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.InitMode;
			
			// PictureBook is the only product expected here; any other product is logged, but
			// setup still goes on.
			if (GartaLinConfig.Product == GartaLinConfig._Product.PictureBook)
			{
				
			}
			else
			{
				Debug.LogError("Unhandled GartaLinConfig.Product:" + GartaLinConfig.Product);
			}
			
			IT_GestureEx.OnDisabledUserInteractionE += OnDisabledUserInteractionE;
			
			StartCoroutine("PostAwake");
			
			// Looked up by name under the UI camera object, so the scene must contain a child
			// called AnimalSelection.
			animalSelectionObj = MainMenuUtilities.UICameraObj.transform.FindChild("AnimalSelection").gameObject;			
		}
		
		protected override void OnDestroy()
		{
            base.OnDestroy();	
		}
		
		#endregion
		
		
		
		#region FUNCTIONS
		/// <summary>
		/// Menu ids: 0 is Normal, 1 is AR marker and 2 is AR image. Normal only swaps panels and
		/// waits for a category choice, while the AR modes start loading straight away.
		/// </summary>
		public override void AppModeItemSelected(int appModeId)
		{
			Debug.LogWarning("MainMenuHandlerEx.AppModeItemSelected(), appModeId:" + appModeId);
			
			if (appModeId == 0)
			{
				GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.Normal;
				MainMenuUtilities.AppModeSelectionGUIObj.SetActive(false);
				animalSelectionObj.SetActive(true);
			}
			else if(appModeId == 1)
			{
				// Input is blocked and the platform activity indicator is shown before the
				// asynchronous load begins, so further taps cannot start a second load.
				IT_GestureEx.DisableUserInteraction = true;
				Handheld.StartActivityIndicator();
				
				GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.ARMarkerMode;
				// With All, AddBaseXmlParserComponent creates and waits for every category's
				// parser.
				PictureBookConfig.Category = PictureBookConfig._Category.All;
				StartCoroutine("StartGartaLin", "GartaLin");
			}
			else if (appModeId == 2)
			{
				IT_GestureEx.DisableUserInteraction = true;
				Handheld.StartActivityIndicator();
				
				GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.ARImageMode;
				PictureBookConfig.Category = PictureBookConfig._Category.All;
				
				// The image-target parser is added only once to the shared data object;
				// StartGartaLin later waits for its ParsingDone.
				if (ImageTargetXmlParser.Instance == null)
				{
					GlobalObjectUtilities.DataObject.AddComponent<ImageTargetXmlParserEx>();  
				}
				
				StartCoroutine("StartGartaLin", "GartaLin");
			}
			else
			{
				Debug.LogError("Unexpected case occured!!!!, appModeId:" + appModeId);
			}
		}
		
		/// <summary>
		/// The button's Identifier picks the category. The numbering does not follow the enum
		/// order: for example, 4 is Wild, 5 is Sealife, 6 is Critters and 7 is Planets.
		/// </summary>
		public void AnimalItemSelected(GameObject obj)
		{
			int id = obj.GetComponent<UIButtonMessageEx>().Identifier;
			Debug.LogWarning("MainMenuHandlerEx.AnimalItemSelected(), id:" + id);
			
			IT_GestureEx.DisableUserInteraction = true;
			Handheld.StartActivityIndicator();
			
			if (id == 0)   
			{
				PictureBookConfig.Category = PictureBookConfig._Category.Dinosaurs;
			}
			else if (id == 1)
			{
				PictureBookConfig.Category = PictureBookConfig._Category.Safari;
			}
			else if (id == 2)
			{
				PictureBookConfig.Category = PictureBookConfig._Category.Domestic;
			}
			else if (id == 3)
			{
				PictureBookConfig.Category = PictureBookConfig._Category.Birds;
			}
			else if (id == 4)
			{
				PictureBookConfig.Category = PictureBookConfig._Category.Wild;
			}
			else if (id == 5)
			{
				PictureBookConfig.Category = PictureBookConfig._Category.Sealife;
			}
			else if (id == 6)
			{
				PictureBookConfig.Category = PictureBookConfig._Category.Critters;
			}
			else if (id == 7)
			{
				PictureBookConfig.Category = PictureBookConfig._Category.Planets;
			}
			else if (id == 8)
			{
				PictureBookConfig.Category = PictureBookConfig._Category.Insects;
			}
			else if (id == 9)
			{
				PictureBookConfig.Category = PictureBookConfig._Category.Beetles;
			}
			else
			{
				// An unknown id keeps whatever Category was set before, and loading still starts
				// below.
				Debug.LogError("Unhandled id:" + id);
			}
			
			StartCoroutine("StartGartaLin", "GartaLin");
		}

        /// <summary>
        /// Steps run in order: parsers first, then on Android in AR image mode a dataset copy, and
        /// only after that the scene load.
        /// </summary>
        protected override IEnumerator StartGartaLin(string name)
        {
			yield return StartCoroutine("AddBaseXmlParserComponent", PictureBookConfig.Category);
			
			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
				// Polls every 0.1 seconds instead of every frame.
				while (!ImageTargetXmlParser.Instance.ParsingDone)
				{
					yield return new WaitForSeconds(0.1f);
				}
				
				if (Application.platform == RuntimePlatform.Android)
				{			
					string uriOfDatasetInObb = Application.streamingAssetsPath + "/QCAR/GartaLin_trademark.xml";
					WWW www = new WWW(uriOfDatasetInObb);
				    yield return www;
					File.WriteAllBytes(Application.persistentDataPath + "/GartaLin_trademark.xml", www.bytes);
					
					uriOfDatasetInObb = Application.streamingAssetsPath + "/QCAR/GartaLin_trademark.dat";
					www = new WWW(uriOfDatasetInObb);
				    yield return www;
					File.WriteAllBytes(Application.persistentDataPath + "/GartaLin_trademark.dat", www.bytes);
				}
			}
			
			// Started without being yielded on, so this coroutine ends while level 2 loads.
			StartCoroutine(AssetBundleHandler.WWWLoadLevel(2));
        }
		
		public void ProcessBackKey()
		{
			if (animalSelectionObj.activeSelf)
			{
				MainMenuUtilities.AppModeSelectionGUIObj.SetActive(true);
				animalSelectionObj.SetActive(false);
				// Going back to the mode choice resets the run mode to the same InitMode that
				// Awake sets.
				GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.InitMode;
			}
			else
			{
				// From the mode-selection screen, Back opens the shared exit dialog instead.
				GlobalObjectUtilities.ExitDlgObj.SetActive(true);
			}
		}	
		
		/// <summary>
		/// Each block runs when the category matches or is All. It adds its parser to the shared
		/// data object only if no Instance exists yet, which avoids duplicates, and then waits
		/// frame by frame for ParsingDone. The blocks run one after another, so with All the Safari
		/// parser is not even added until Dinosaurs has finished. This relies on Instance being
		/// non-null right after AddComponent. For None, no block runs.
		/// </summary>
		private IEnumerator AddBaseXmlParserComponent(PictureBookConfig._Category category)
		{
			Debug.LogWarning("AddBaseXmlParserComponent(), category:" + category);
			
			GameObject dataObject = GlobalObjectUtilities.DataObject;
			
			if (category == PictureBookConfig._Category.All || category == PictureBookConfig._Category.Dinosaurs)
			{
				if (Dinosaurs.DinosaursXmlParser.Instance == null)
				{
					dataObject.AddComponent<Dinosaurs.DinosaursXmlParser>();
				}
					
				while (!Dinosaurs.DinosaursXmlParser.Instance.ParsingDone)
				{
					yield return null;
				}
			}
			
			if (category == PictureBookConfig._Category.All || category == PictureBookConfig._Category.Safari)
			{
				if (SafariApp.SafariXmlParser.Instance == null)
				{
					dataObject.AddComponent<SafariApp.SafariXmlParser>();
				}
					
				while (!SafariApp.SafariXmlParser.Instance.ParsingDone)
				{
					yield return null;
				}
			}
			
			if (category == PictureBookConfig._Category.All || category == PictureBookConfig._Category.Domestic)
			{
				if (DomesticApp.DomesticXmlParser.Instance == null)
				{
					dataObject.AddComponent<DomesticApp.DomesticXmlParser>();
				}
					
				while (!DomesticApp.DomesticXmlParser.Instance.ParsingDone)
				{
					yield return null;
				}
			}
			
			if (category == PictureBookConfig._Category.All || category == PictureBookConfig._Category.Birds)
			{
				if (BirdsApp.BirdsXmlParser.Instance == null)
				{
					dataObject.AddComponent<BirdsApp.BirdsXmlParser>();
				}
					
				while (!BirdsApp.BirdsXmlParser.Instance.ParsingDone)
				{
					yield return null;
				}
			}
			
			if (category == PictureBookConfig._Category.All || category == PictureBookConfig._Category.Wild)
			{
				if (WildApp.WildXmlParser.Instance == null)
				{
					dataObject.AddComponent<WildApp.WildXmlParser>();
				}
					
				while (!WildApp.WildXmlParser.Instance.ParsingDone)
				{
					yield return null;
				}
			}
			
			if (category == PictureBookConfig._Category.All || category == PictureBookConfig._Category.Critters)
			{
				if (CrittersApp.CrittersXmlParser.Instance == null)
				{
					dataObject.AddComponent<CrittersApp.CrittersXmlParser>();
				}
					
				while (!CrittersApp.CrittersXmlParser.Instance.ParsingDone)
				{
					yield return null;
				}
			}
			
			if (category == PictureBookConfig._Category.All || category == PictureBookConfig._Category.Insects)
			{
				if (InsectsApp.InsectsXmlParser.Instance == null)
				{
					dataObject.AddComponent<InsectsApp.InsectsXmlParser>();
				}
					
				while (!InsectsApp.InsectsXmlParser.Instance.ParsingDone)
				{
					yield return null;
				}
			}
			
			if (category == PictureBookConfig._Category.All || category == PictureBookConfig._Category.Beetles)
			{
				if (BeetlesApp.BeetlesXmlParser.Instance == null)
				{
					dataObject.AddComponent<BeetlesApp.BeetlesXmlParser>();
				}
					
				while (!BeetlesApp.BeetlesXmlParser.Instance.ParsingDone)
				{
					yield return null;
				}
			}
			
			if (category == PictureBookConfig._Category.All || category == PictureBookConfig._Category.Sealife)
			{
				if (SealifeApp.SealifeXmlParser.Instance == null)
				{
					dataObject.AddComponent<SealifeApp.SealifeXmlParser>();
				}
					
				while (!SealifeApp.SealifeXmlParser.Instance.ParsingDone)
				{
					yield return null;
				}
			}
			
			if (category == PictureBookConfig._Category.All || category == PictureBookConfig._Category.Planets)
			{
				if (SolarSystem.SolarSystemXmlParser.Instance == null)
				{
					dataObject.AddComponent<SolarSystem.SolarSystemXmlParser>();
				}
					
				while (!SolarSystem.SolarSystemXmlParser.Instance.ParsingDone)
				{
					yield return null;
				}
			}		
			
			// The last yield adds one more frame before the caller goes on.
			yield return null;
		}
		
		#endregion
    }
}
