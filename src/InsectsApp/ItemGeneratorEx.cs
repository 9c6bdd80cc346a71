/*
 * Builds the scrolling item list in Normal mode, while in any AR mode Awake destroys this
 * GameObject at once. In Normal mode, Awake caches the view camera, offset and background panel
 * objects and their tweens, then hooks the tween-finished delegate and the gesture-disabled event.
 * Finally it starts PostAwake. PostAwake waits for the player handler and the insect data parse.
 * Unless local test models are used, it also waits for the asset bundle data and downloads the
 * texture atlas bundle. It reveals the list only after the player's own PostAwake is done.
 */
using UnityEngine;
using System.Collections;

using GartaLin;

namespace InsectsApp
{
	public class ItemGeneratorEx : ItemGenerator
	{

		public ItemGeneratorEx() : base() 
		{
		
		}

		protected override void Awake()
		{
			Debug.LogWarning("ItemGeneratorEx.Awake()");
			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				atlasName = "Texture_Insects";
				viewCameraT = transform.FindChild("UIRoot/View Camera");
				// Keeps the camera's starting local height in viewCameraPosY.
				viewCameraPosY = viewCameraT.localPosition.y;

				uiDraggableCamera = viewCameraT.GetComponent<UIDraggableCamera>();

				offsetObj = transform.FindChild("UIRoot/Anchor/Offset").gameObject;

				bgPanelObj = GartaLinUtilities.UIRootObj.transform.FindChild("Anchor/Window/UIAnchor-Bottom/BgPanel").gameObject;

				offsetTweenPosition = offsetObj.GetComponent<TweenPosition>();
				if(offsetTweenPosition == null)
				{
					Debug.LogError(string.Empty);
				}

				bgPanelTweenPosition = bgPanelObj.GetComponent<TweenPosition>();

				// The delegate names TweenPositionOnFinished as a string on this instance. It
				// fires when the offset tween finishes.
				tweenPositionDelegate = new EventDelegate(this, "TweenPositionOnFinished");
				offsetTweenPosition.onFinished.Add(tweenPositionDelegate);

				StartCoroutine("PostAwake");
				IT_GestureEx.OnDisabledUserInteractionE += OnDisabledUserInteractionE;
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
				DestroyImmediate(gameObject);
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode || GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARUserDefined)
			{
				DestroyImmediate(gameObject);
			}
			else
			{
				Debug.LogError(string.Empty);
			}
		}
		
		protected override IEnumerator PostAwake()
		{
			PlayerHandler playerHandler = null;
			// The yield comes before the lookup, so at least one frame passes. Polling continues
			// until PlayerObj carries a PlayerHandler.
			while(playerHandler == null)
			{
				yield return null;
				playerHandler = GartaLinUtilities.PlayerObj.GetComponent<PlayerHandler>();
			}
			
			// While the player is still loading, the list camera and background panel stay hidden.
			// They are turned back on after the wait further down.
			if(!playerHandler.PostAwakeDone)
			{
				viewCameraT.GetComponent<Camera>().enabled = false;
				bgPanelObj.SetActive(false);
			}

			while(!InsectsXmlParser.Instance.ParsingDone)
			{
				yield return null;
			}
			
			xmlDataList = InsectsXmlParser.Instance.DataList;
			
			if(GartaLinConfig.TestLocalModels)
			{
				yield return StartCoroutine("TestLocalModelsPostAwake");
			}
			else
			{
				while(!AssetBundleXmlParser.ParsingDone)
				{
					yield return null;
				}

				Debug.LogWarning("------------------ItemGenerator.PostAwake()--------------------");
				
				if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
				{
					// The atlas download is keyed by atlasName and tagged with this GameObject's
					// instance id. Yielding on StartCoroutine blocks PostAwake until the download
					// coroutine ends.
					yield return StartCoroutine(GlobalObjectUtilities.AssetBundleMngr.DownloadAssetBundle(atlasName,
					                                                                                      new AssetBundleHandler.LoadListener(LoadListener),
					                                                                                      gameObject.GetInstanceID()));
				}
				
			}
			
			while(!playerHandler.PostAwakeDone)
			{
				yield return null;
			}
			viewCameraT.GetComponent<Camera>().enabled = true;
			bgPanelObj.SetActive(true);
			// Once the player is ready, the table re-lays out its children and the draggable
			// camera receives a press.
			offsetObj.GetComponent<UITable>().repositionNow = true;

			uiDraggableCamera.Press(true);
	
			yield return null;
			
			Debug.LogWarning("+++++++++++++++++++++++++ItemGenerator.PostAwake()++++++++++++++++++++++++");
		}
	}
}
