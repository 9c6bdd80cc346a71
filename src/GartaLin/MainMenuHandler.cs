/*
 * Runs the main menu. Awake sets the run mode to InitMode, subscribes to gesture-disable events
 * and starts PostAwake. PostAwake waits for the product and asset-bundle XML, shows ads once,
 * downloads the JigsawImage and Jigsaw bundles, and then sets PostAwakeDone, which MainMoverEx
 * waits on before enabling touch. A tap relayed by AppModeSelectionButtons calls
 * AppModeItemSelected. It locks input, sets the run mode, adds any missing parsers to the data
 * object and starts StartGartaLin. That coroutine waits for the parsers, copies the image-target
 * dataset on Android, and loads level 2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MonsterBlaster;
using System.IO;

namespace GartaLin
{
	public class MainMenuHandler : MonoBehaviour 
	{
		#region Mono
		[HideInInspector]
		public bool			PostAwakeDone=false;
		
		private int			requestDownloding;
		/// <summary>
		/// The flag is static, so ads are shown only on the first PostAwake in the app's lifetime,
		/// not on each return to this menu.
		/// </summary>
		private static bool gartalinAdsShow = false;
		
		protected virtual void Awake()
		{
			UnityEngine.Debug.LogWarning("MainMenuHandler.Awake(), GartaLinConfig.Product:" + GartaLinConfig.Product 
			                             + ", AppRunMode:" + GartaLinConfig.appRunMode);
			GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.InitMode;
			
			if(GartaLinConfig.Product == GartaLinConfig._Product.MonsterBlaster)
			{
			}
			else
			{
				UnityEngine.Debug.LogError("Unhandled GartaLinConfig.Product:" +GartaLinConfig.Product);
			}
			
			// The subscription is removed again in OnDestroy. The event is static, so without the
			// removal it would keep invoking this destroyed handler.
			IT_GestureEx.OnDisabledUserInteractionE += OnDisabledUserInteractionE;
			
			StartCoroutine("PostAwake");
		}
		protected virtual void OnDisabledUserInteractionE(bool disabled)
		{
			UnityEngine.Debug.LogWarning("MainMenuHandler.OnDisabledUserInteractionE(), disabled:" + disabled);
			
			// Only UICameraObj is null-checked here. MainHolderObj must then resolve and carry a
			// MainMoverEx.
			if(MainMenuUtilities.UICameraObj != null)
			{
				MainMenuUtilities.UICameraObj.GetComponent<UICamera>().enabled = !disabled;
				MainMenuUtilities.MainHolderObj.GetComponent<MainMoverEx>().IsTouchEnabled = !disabled;
			}
		}
		
		protected virtual IEnumerator PostAwake()
		{
			PostAwakeDone = false;
			UnityEngine.Debug.LogWarning("MainMenuHandler.PostAwake()");
			yield return null;
			
			Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
			Handheld.StartActivityIndicator();
			
			// If the product config is not parsed yet, debug builds add the parser to the data
			// object and wait for it. Release builds only log an empty error and continue.
			if(ProductConfigXmlParser.Instance.DataList == null || !ProductConfigXmlParser.Instance.ParsingDone)
			{
				if(Debug.isDebugBuild == true)
				{
					GameObject dataObject = GlobalObjectUtilities.DataObject;
					dataObject.AddComponent<ProductConfigXmlParser>();
					while(!ProductConfigXmlParser.Instance.ParsingDone)
					{
						yield return null;
					}
				}
				else
				{
					UnityEngine.Debug.LogError("");
				}
			}
			
			while(!AssetBundleXmlParser.ParsingDone)
			{
				yield return null;
			}

			if(!gartalinAdsShow)
			{
				gartalinAdsShow = true;
				GlobalObjectUtilities._AdsHandler.ShowAds();
			}
			
			// requestDownloding counts outstanding bundles: it is 1 while JigsawImage is requested
			// and 2 before Jigsaw. Only the Jigsaw download is awaited directly. The loop below
			// waits for LoadListener to bring the count back to 0.
			requestDownloding = 1;
			StartCoroutine(GlobalObjectUtilities.AssetBundleMngr.DownloadAssetBundle("JigsawImage", LoadListener, 0));
			
			requestDownloding++;
			yield return StartCoroutine(GlobalObjectUtilities.AssetBundleMngr.DownloadAssetBundle("Jigsaw", LoadListener, 0));
			
			Handheld.StopActivityIndicator();
			while(requestDownloding > 0)
			{
				yield return null;
			}
			
			UnityEngine.Debug.LogWarning("MainMenuHandler.PostAwake()------------Done!!!!");
			yield return null;
			
			PostAwakeDone = true;
		}
		private void LoadListener(string error, AssetBundle bundle, int listenerId)
		{
			// An error shown while the dialog is inactive returns without decrementing, so
			// PostAwake keeps waiting and touch stays disabled. If the dialog is already active,
			// the error path falls through and decrements like a success.
			if(!string.IsNullOrEmpty(error) && !GlobalObjectUtilities.ErrorDlgObj.activeSelf)
			{
				GlobalObjectUtilities.ErrorDlgObj.transform.FindChild("Label").GetComponent<UILabel>().text = error;
				GlobalObjectUtilities.ErrorDlgObj.SetActive(true);
				
				return;
			}
			
			requestDownloding--;
		}
		
		// Use this for initialization
		void Start () 
		{
			UnityEngine.Debug.LogWarning("MainMenuHandler.Start()");
		}
		
		// Update is called once per frame
		void Update () 
		{	
		}
		
		protected virtual void OnDestroy()
		{
			// Clears the input lock set in AppModeItemSelected and stops the activity indicator,
			// then drops the static event subscription made in Awake.
			IT_GestureEx.DisableUserInteraction = false;
			Handheld.StopActivityIndicator();
			
			IT_GestureEx.OnDisabledUserInteractionE -= OnDisabledUserInteractionE;
		}
		
		protected virtual IEnumerator StartGartaLin(string name)
		{
        	yield return null;
			
			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
				while(!ImageTargetXmlParser.Instance.ParsingDone)
				{
					yield return new WaitForSeconds(0.1f);
				}
				
				// On Android the Vuforia dataset pair (the .xml and .dat files) is read from
				// streamingAssets through WWW and written to persistentDataPath as plain files.
				if(Application.platform == RuntimePlatform.Android)
				{
					string uriOfDatasetInObb = Application.streamingAssetsPath + "/QCAR/GartaLin_trademark.xml"; // in apk
					WWW www = new WWW(uriOfDatasetInObb);
					yield return www;
					System.IO.File.WriteAllBytes(Application.persistentDataPath + "/GartaLin_trademark.xml", www.bytes);
					
					uriOfDatasetInObb = Application.streamingAssetsPath + "/QCAR/GartaLin_trademark.dat"; // in apk
					www = new WWW(uriOfDatasetInObb);
					yield return www;
					System.IO.File.WriteAllBytes(Application.persistentDataPath + "/GartaLin_trademark.dat", www.bytes);
				}
			}
				
			// Every valid mode adds DefaultObjXmlParser, so this wait applies to all of them
			// before level 2 is loaded.
			while(!DefaultObjXmlParser.Instance.ParsingDone)
			{
				yield return null;
			}
			
			StartCoroutine(AssetBundleHandler.WWWLoadLevel(2));
		}
		
		public virtual void AppModeItemSelected(int appModeId)
		{
			UnityEngine.Debug.LogWarning("MainMenuHandler.AppModeItemSelected(), appModeId:" + appModeId);
			
			// Input stays locked until OnDestroy clears the lock. An unknown id logs an error but
			// leaves the run mode unchanged and still starts StartGartaLin.
			IT_GestureEx.DisableUserInteraction = true;
			Handheld.StartActivityIndicator();
			
			GameObject dataObject = GlobalObjectUtilities.DataObject;
			
			if(appModeId == 0)// normal mode
			{
				GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.Normal;
				if(DefaultObjXmlParser.Instance == null)
				{
					dataObject.AddComponent<DefaultObjXmlParser>();
				}
			}
			else if(appModeId == 1)// marker mode
			{
				GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.ARMarkerMode;
				if(DefaultObjXmlParser.Instance == null)
				{
					dataObject.AddComponent<DefaultObjXmlParser>();
				}
			}
			else if(appModeId == 2) // image mode
			{
				GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.ARImageMode;
				if(ImageTargetXmlParser.Instance == null)
				{
					dataObject.AddComponent<ImageTargetXmlParser>();
				}

				if(DefaultObjXmlParser.Instance == null)
				{
					dataObject.AddComponent<DefaultObjXmlParser>();
				}
			}
			else
			{
				UnityEngine.Debug.LogError("Unexpected case occured!!!!, appModeId:" + appModeId);
			}
			
			StartCoroutine("StartGartaLin", "GartaLin");
		}
		
		public static void GoToGartaLinBlogEx()
		{
			if(Debug.isDebugBuild == true)
			{
				// Debug builds clear Unity's asset cache before opening the product URL.
				Caching.CleanCache();
			}
			
			Application.OpenURL(ProductConfigXmlParser.GetProductUrl());
		}
		
		public void GoToGartaLinBlog()
		{
			GoToGartaLinBlogEx();
		}
		#endregion Mono
	}
}
