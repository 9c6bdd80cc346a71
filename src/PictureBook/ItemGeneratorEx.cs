/*
 * In Normal run mode, wires up a draggable item list and then fills it with the data for the
 * selected picture-book category; in any AR mode the object removes itself at once. Awake caches
 * the view camera, the offset table, the background panel and their tweens, subscribes to the
 * gesture-disable event, and starts PostAwake. PostAwake waits for the player's PlayerHandler and
 * hides the camera and panel until that handler reports PostAwakeDone. It then waits for the
 * category's XML parser, takes its DataList and picks an atlas name, and loads that atlas either
 * through the local test coroutine or as an asset bundle. Finally it shows the list again and lays
 * it out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GartaLin;


namespace PictureBook
{
    public class ItemGeneratorEx : ItemGenerator
    {
		
		#region LIFECYCLE_EVENT
		
		/// <summary>
		/// base.Awake is not called here; each run mode takes its own branch.
		/// </summary>
		protected override void Awake()
		{
			Debug.LogWarning("ItemGeneratorEx.Awake()");
			
			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				// These paths are relative to this object, so the generator prefab must contain
				// UIRoot/View Camera; its starting local y is kept in viewCameraPosY.
				viewCameraT = transform.FindChild("UIRoot/View Camera");
				viewCameraPosY = viewCameraT.localPosition.y;
				uiDraggableCamera = viewCameraT.GetComponent<UIDraggableCamera>();
				
				offsetObj = transform.FindChild("UIRoot/Anchor/Offset").gameObject;
				// Unlike the other lookups, the background panel is searched under the shared UI
				// root, not under this object.
				bgPanelObj = GartaLinUtilities.UIRootObj.transform.FindChild("Anchor/Window/UIAnchor-Bottom/BgPanel").gameObject;
				offsetTweenPosition = offsetObj.GetComponent<TweenPosition>();
				if (offsetTweenPosition == null)
				{
					Debug.LogError(string.Empty);
				}
				bgPanelTweenPosition = bgPanelObj.GetComponent<TweenPosition>();
				
				// NGUI binds the delegate by method name, so TweenPositionOnFinished runs each
				// time the offset tween finishes.
				tweenPositionDelegate = new EventDelegate(this, "TweenPositionOnFinished");
				offsetTweenPosition.onFinished.Add(tweenPositionDelegate);
				// Started by name, so it can be stopped later with StopCoroutine("PostAwake").
				StartCoroutine("PostAwake");
				
				IT_GestureEx.OnDisabledUserInteractionE += OnDisabledUserInteractionE;
			}
			else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
				// In AR marker mode the list is not used, so the whole object is destroyed before
				// any of the Normal-mode setup happens.
				DestroyImmediate(gameObject);	
			}
			else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode || GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARUserDefined)
			{
				DestroyImmediate(gameObject);	
			}
			else
			{
				// Any other run mode, such as InitMode, only logs an empty error and leaves the
				// object in place.
				Debug.LogError(string.Empty);
			}
		}
		
		#endregion
		
		
		
		#region FUNCTIONS

        protected override IEnumerator PostAwake()
        {
			PlayerHandler playerHandler = null;
		    // Yields before the first check, so at least one frame passes; it then polls each
		    // frame until the player object carries a PlayerHandler.
		    while (playerHandler == null)
			{
				yield return null;
				playerHandler = GartaLinUtilities.PlayerObj.GetComponent<PlayerHandler>();	
			}
			
			// While the player is still setting up, the camera and panel are hidden, so the list
			// is not seen half-built.
			if (!playerHandler.PostAwakeDone)
			{
				viewCameraT.GetComponent<Camera>().enabled = false;
				bgPanelObj.SetActive(false);
			}
			
			// Each category branch waits frame by frame for its own parser's ParsingDone before
			// reading DataList, and pairs it with one atlas; for example, Sealife gives
			// SealifeXmlParser data and "Texture_Sealife", and Planets uses the SolarSystem parser
			// and "Texture_SolarSystem".
			if (PictureBookConfig.Category == PictureBookConfig._Category.Dinosaurs)
			{
				while (!Dinosaurs.DinosaursXmlParser.Instance.ParsingDone)
				{
					yield return null;
				}
				
				xmlDataList = Dinosaurs.DinosaursXmlParser.Instance.DataList;
                atlasName = "Texture_Dinosaurs"; 
			}
			else if (PictureBookConfig.Category == PictureBookConfig._Category.Safari)
			{
				while (!SafariApp.SafariXmlParser.Instance.ParsingDone)
				{
					yield return null;
				}
				
				xmlDataList = SafariApp.SafariXmlParser.Instance.DataList;
                atlasName = "Texture_Safari"; 
			}
			else if (PictureBookConfig.Category == PictureBookConfig._Category.Domestic)
			{
				while (!DomesticApp.DomesticXmlParser.Instance.ParsingDone)
				{
					yield return null;
				}
				
				xmlDataList = DomesticApp.DomesticXmlParser.Instance.DataList;
                atlasName = "Texture_Domestic"; 
			}
			else if (PictureBookConfig.Category == PictureBookConfig._Category.Birds)
			{
				while (!BirdsApp.BirdsXmlParser.Instance.ParsingDone)
				{
					yield return null;
				}
				
				xmlDataList = BirdsApp.BirdsXmlParser.Instance.DataList;
                atlasName = "Texture_Birds"; 
			}
			else if (PictureBookConfig.Category == PictureBookConfig._Category.Critters)
			{
				while (!CrittersApp.CrittersXmlParser.Instance.ParsingDone)
				{
					yield return null;
				}
				
				xmlDataList = CrittersApp.CrittersXmlParser.Instance.DataList;
                atlasName = "Texture_Critters"; 
			}
			else if (PictureBookConfig.Category == PictureBookConfig._Category.Wild)
			{
				while (!WildApp.WildXmlParser.Instance.ParsingDone)
				{
					yield return null;
				}
				
				xmlDataList = WildApp.WildXmlParser.Instance.DataList;
                atlasName = "Texture_Wild"; 
			}
			else if (PictureBookConfig.Category == PictureBookConfig._Category.Insects)
			{
				while (!InsectsApp.InsectsXmlParser.Instance.ParsingDone)
				{
					yield return null;
				}
				
				xmlDataList = InsectsApp.InsectsXmlParser.Instance.DataList;
                atlasName = "Texture_Insects"; 
			}
			else if (PictureBookConfig.Category == PictureBookConfig._Category.Beetles)
			{
				while (!BeetlesApp.BeetlesXmlParser.Instance.ParsingDone)
				{
					yield return null;
				}
				
				xmlDataList = BeetlesApp.BeetlesXmlParser.Instance.DataList;
                atlasName = "Texture_Beetles"; 
			}
			else if (PictureBookConfig.Category == PictureBookConfig._Category.Sealife)
			{
				while (!SealifeApp.SealifeXmlParser.Instance.ParsingDone)
				{
					yield return null;
				}
				
				xmlDataList = SealifeApp.SealifeXmlParser.Instance.DataList;
                atlasName = "Texture_Sealife"; 
			}
			else if (PictureBookConfig.Category == PictureBookConfig._Category.Planets)
			{
				while (!SolarSystem.SolarSystemXmlParser.Instance.ParsingDone)
				{
					yield return null;
				}
				
				xmlDataList = SolarSystem.SolarSystemXmlParser.Instance.DataList;
                atlasName = "Texture_SolarSystem"; 
			}
			else
			{
				// None and All reach here, which leaves xmlDataList and atlasName unchanged.
				Debug.LogError(string.Empty);
			}
			

			if (GartaLinConfig.TestLocalModels)
			{
				// The test path replaces the asset-bundle download entirely.
				yield return StartCoroutine("TestLocalModelsPostAwake");	
			}
			else
			{
				while (!AssetBundleXmlParser.ParsingDone)
				{
					yield return null;
				}
				
				Debug.LogWarning("------------------ItemGenerator.PostAwake()--------------------");
				
				if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
				{
					// LoadListener receives the downloaded atlas, and the request is tagged with
					// this object's instance ID.
					yield return StartCoroutine(GlobalObjectUtilities.AssetBundleMngr.DownloadAssetBundle(atlasName, LoadListener, gameObject.GetInstanceID()));
				}
			}	

			// Waits again, because the player may still be setting up after the data and atlas
			// have loaded.
			while (!playerHandler.PostAwakeDone)
			{
				yield return null;
			}
			
			viewCameraT.GetComponent<Camera>().enabled = true;
			bgPanelObj.SetActive(true);
			// repositionNow makes the UITable lay out its children again, now that the items and
			// camera are active.
			offsetObj.GetComponent<UITable>().repositionNow = true;
			uiDraggableCamera.Press(true);
			yield return null;
			
			Debug.LogWarning("+++++++++++++++++++++++++ItemGenerator.PostAwake()++++++++++++++++++++++++");
        }
		
		#endregion
    }
}
