/*
 * Builds the Domestic item list UI in Normal mode and removes itself in the AR modes. Awake caches
 * the camera, offset and background panel references and starts PostAwake. PostAwake waits for the
 * player handler, the Domestic XML parse and, unless local models are used, the asset-bundle parse
 * and the texture atlas download. Only then does it enable the camera and lay out the table again.
 * The camera and background stay hidden until the player handler reports PostAwakeDone.
 */
namespace DomesticApp
{
	using UnityEngine;
	using System.Collections;
	using GartaLin;

	public class ItemGeneratorEx : ItemGenerator
	{
		protected override void Awake ()
		{
			Debug.LogWarning("ItemGeneratorEx.Awake()");

			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				atlasName = "Texture_Domestic";

				viewCameraT = transform.FindChild("UIRoot/View Camera");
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

				tweenPositionDelegate = new EventDelegate(this, "TweenPositionOnFinished");
				// Subscribes to the offset tween's finish; offsetTweenPosition is used even when the
				// null check above logged, so a missing TweenPosition throws here.
				offsetTweenPosition.onFinished.Add(tweenPositionDelegate);

				// Awake returns at once; PostAwake carries out the waiting steps over later
				// frames.
				StartCoroutine("PostAwake");

				IT_GestureEx.OnDisabledUserInteractionE += new IT_GestureEx.DisabledUserInteractionHandler(OnDisabledUserInteractionE);
			}
			else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
				// AR modes have no list UI, so the whole generator object is removed at once.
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
			// Yields before each lookup, so at least one frame passes even when the player is
			// ready; GetComponent repeats until PlayerHandler is attached.
			while(playerHandler == null)
			{
				yield return null;
				playerHandler = GartaLinUtilities.PlayerObj.GetComponent<PlayerHandler>();
			}
			// Hides the list while the player is still initializing; both are turned back on after
			// the final wait below.
			if(playerHandler.PostAwakeDone == false)
			{
				viewCameraT.GetComponent<Camera>().enabled = false;
				bgPanelObj.SetActive(false);
			}

			while(DomesticXmlParser.Instance.ParsingDone == false)
			{
				yield return null;
			}

			// Holds the parser's list by reference, so later changes to it are visible here.
			xmlDataList = DomesticXmlParser.Instance.DataList;

			if(GartaLinConfig.TestLocalModels)
			{
				yield return StartCoroutine("TestLocalModelsPostAwake");
			}
			else
			{
				while(AssetBundleXmlParser.ParsingDone == false)
				{
					yield return null;
				}

				Debug.LogWarning("------------------ItemGenerator.PostAwake()--------------------");

				if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
				{
					yield return StartCoroutine(GlobalObjectUtilities.AssetBundleMngr.DownloadAssetBundle(atlasName,
						new AssetBundleHandler.LoadListener(LoadListener), gameObject.GetInstanceID()));
				}
			}

			while(playerHandler.PostAwakeDone == false)
			{
				yield return null;
			}
			viewCameraT.GetComponent<Camera>().enabled = true;
			bgPanelObj.SetActive(true);
			// Asks the UITable to lay out the items again now that the panel is visible.
			offsetObj.GetComponent<UITable>().repositionNow = true;
			uiDraggableCamera.Press(true);

			yield return null;

			Debug.LogWarning("+++++++++++++++++++++++++ItemGenerator.PostAwake()++++++++++++++++++++++++");
		}
	}
}
