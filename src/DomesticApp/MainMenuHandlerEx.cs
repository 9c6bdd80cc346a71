/*
 * Runs the main menu flow. Awake resets the run mode to InitMode, checks the product, subscribes
 * to the gesture event and starts PostAwake. When a mode is picked, AppModeItemSelected sets
 * appRunMode and adds each needed XML parser to the shared data object if it is not there yet. It
 * then starts StartGartaLin, which waits for parsing and loads level 2 through AssetBundleHandler.
 * In image mode on Android, StartGartaLin first copies the target dataset files to persistent
 * storage.
 */
using UnityEngine;
using System.Collections;
using GartaLin;

namespace DomesticApp
{
	public class MainMenuHandlerEx : GartaLin.MainMenuHandler
	{
		protected override void Awake ()
		{
			Debug.LogWarning ("MainMenuHandlerEx.Awake(), GartaLinConfig.Product:" + GartaLinConfig.Product
				+ ", AppRunMode:" + GartaLinConfig.appRunMode);
			
			// Each visit to the menu starts from InitMode, whatever mode an earlier session left
			// behind.
			GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.InitMode;
		
			if (GartaLinConfig.Product == GartaLinConfig._Product.DomesticApp) {
			} else {
				Debug.LogError ("Unhandled GartaLinConfig.Product:" + GartaLinConfig.Product);
			}

			IT_GestureEx.OnDisabledUserInteractionE += OnDisabledUserInteractionE;

			StartCoroutine ("PostAwake");
		}
	
		protected override IEnumerator StartGartaLin (string name)
		{
			yield return null;
		
			// Image mode waits on the image target parser first, polling every 0.1 s.
			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode) {
				while (!GartaLin.ImageTargetXmlParser.Instance.ParsingDone) {
					yield return new WaitForSeconds (0.1f);
				}
				
				// Android streaming assets sit inside the packed archive and cannot be opened with
				// System.IO, so each file is read through WWW and written to persistentDataPath.
				if (Application.platform == RuntimePlatform.Android) {
					string uriOfDatasetInObb = Application.streamingAssetsPath + "/QCAR/GartaLin_trademark.xml";
							
					WWW www = new WWW (uriOfDatasetInObb);
					yield return www;
							
					System.IO.File.WriteAllBytes (Application.persistentDataPath + "/GartaLin_trademark.xml", www.bytes);
					
					uriOfDatasetInObb = Application.streamingAssetsPath + "/QCAR/GartaLin_trademark.dat";
					www = new WWW (uriOfDatasetInObb);
					yield return www;
							
					System.IO.File.WriteAllBytes (Application.persistentDataPath + "/GartaLin_trademark.dat", www.bytes);
				}
			}
			
			// Every mode waits for DomesticXmlParser before level 2 is loaded.
			while (!DomesticXmlParser.Instance.ParsingDone) {
				yield return null;
			}
		
			StartCoroutine (AssetBundleHandler.WWWLoadLevel (2));
		}

		public override void AppModeItemSelected (int appModeId)
		{
			Debug.LogWarning ("MainMenuHandlerEx.AppModeItemSelected(), appModeId:" + appModeId);
			
			// Disables input and shows the activity indicator before loading starts; neither is
			// undone in this method.
			IT_GestureEx.DisableUserInteraction = true;

			Handheld.StartActivityIndicator ();
		
			GameObject dataObj = GlobalObjectUtilities.DataObject;
		
			// Mode ids map as 0 to Normal, 1 to ARMarkerMode and 2 to ARImageMode; the Instance
			// checks prevent adding a second parser component.
			if (appModeId == 0) {
				GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.Normal;
				if (DomesticXmlParser.Instance == null) {
					dataObj.AddComponent<DomesticXmlParser> ();
				}
			} else if (appModeId == 1) {
				GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.ARMarkerMode;
				if (DomesticXmlParser.Instance == null) {
					dataObj.AddComponent<DomesticXmlParser> ();
				}
			} else if (appModeId == 2) {
				GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.ARImageMode;
				// Image mode needs both parsers. StartGartaLin waits on the image target parser
				// first.
				if (GartaLin.ImageTargetXmlParser.Instance == null) {
					dataObj.AddComponent<ImageTargetXmlParserEx> ();
				}
				
				if (DomesticXmlParser.Instance == null) {
					dataObj.AddComponent<DomesticXmlParser> ();
				}
			} else {
				// An unknown id only logs an error; StartGartaLin still runs with whatever mode
				// was set before.
				Debug.LogError ("Unexpected case occured!!!!, appModeId:" + appModeId);
			}
		
			// Started by name so that it can be stopped by name.
			StartCoroutine ("StartGartaLin", "GartaLin");
		}	
	}
}
