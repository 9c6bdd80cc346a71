/*
 * Builds the scrollable sea-creature list used in Normal mode. Awake caches the view camera, the
 * offset table, the bottom background panel and their tweens, then starts PostAwake. PostAwake
 * waits for the player handler and the creature XML, then loads either local models or the item
 * atlas bundle. It then waits for the player to finish its own setup before showing the camera and
 * panel and laying out the table. While the player is still setting up, the camera and background
 * stay hidden.
 */
using UnityEngine;
using System.Collections;
using GartaLin;

namespace SealifeApp {

	/// <summary>
	/// In Normal mode this builds the scrollable item list; in the AR modes the whole object is
	/// destroyed at once, so nothing else in Awake runs there.
	/// </summary>
	public class ItemGeneratorEx : ItemGenerator {
		protected override void Awake () {
			Debug.LogWarning("ItemGeneratorEx.Awake()");
			
			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) {
				atlasName = "Texture_Sealife";
				
				viewCameraT = transform.FindChild("UIRoot/View Camera");
				// Keeps the camera's starting local Y from before any dragging moves it.
				viewCameraPosY = viewCameraT.localPosition.y;
				
				uiDraggableCamera = viewCameraT.GetComponent<UIDraggableCamera>();
				
				offsetObj = transform.FindChild("UIRoot/Anchor/Offset").gameObject;
				bgPanelObj = GartaLinUtilities.UIRootObj.transform.FindChild("Anchor/Window/UIAnchor-Bottom/BgPanel").gameObject;
				
				offsetTweenPosition = offsetObj.GetComponent<TweenPosition>();
				if(offsetTweenPosition == null) {
					Debug.LogError(string.Empty);
				} // End of if
				
				bgPanelTweenPosition = bgPanelObj.GetComponent<TweenPosition>();

				// EventDelegate finds TweenPositionOnFinished by name, so that method must keep
				// exactly this name.
				tweenPositionDelegate = new EventDelegate(this, "TweenPositionOnFinished");
				offsetTweenPosition.onFinished.Add(tweenPositionDelegate);
				
				StartCoroutine("PostAwake");
				IT_GestureEx.OnDisabledUserInteractionE += OnDisabledUserInteractionE;
			}  else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode) {
				DestroyImmediate(this.gameObject);
			} else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode || GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARUserDefined) {
				DestroyImmediate(this.gameObject);
			} else {
				Debug.LogError(string.Empty);
			} // End of else
		}
		
		protected override IEnumerator PostAwake () {
			PlayerHandler playerHandler = null;
			// Polls once per frame until PlayerObj carries a PlayerHandler; the yield comes first,
			// so at least one frame always passes.
			while(playerHandler == null)  {
				yield return null;
				playerHandler = GartaLinUtilities.PlayerObj.GetComponent<PlayerHandler>();
			} // End of while()
			
			// The list is hidden only if the player is not ready yet. It is shown again once
			// PostAwakeDone turns true further down.
			if(!playerHandler.PostAwakeDone) {
				viewCameraT.GetComponent<Camera>().enabled = false;
				bgPanelObj.SetActive(false);
			} // End of if()
			
			while(SealifeXmlParser.Instance.ParsingDone == false) yield return null;
			xmlDataList = SealifeXmlParser.Instance.DataList;

	
			if(GartaLinConfig.TestLocalModels) {
				yield return StartCoroutine("TestLocalModelsPostAwake");
			} else {
				while(AssetBundleXmlParser.ParsingDone == false) yield return null;

				Debug.LogWarning("------------------ItemGenerator.PostAwake()--------------------");
		
				if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) {
					// Downloads the atlas named in Awake; this object's instance id is passed
					// along with LoadListener to identify the request.
					yield return StartCoroutine( GlobalObjectUtilities.AssetBundleMngr.DownloadAssetBundle(atlasName, LoadListener, gameObject.GetInstanceID()) );
				} // End of if
			} // End of else
	
			while(!playerHandler.PostAwakeDone) yield return null;
			
			viewCameraT.GetComponent<Camera>().enabled = true;
			bgPanelObj.SetActive(true);
			// repositionNow makes the UITable lay out its children again on its next update, now
			// that the panel is active.
			offsetObj.GetComponent<UITable>().repositionNow = true;
			uiDraggableCamera.Press(true);
			yield return null;
	
			Debug.LogWarning("+++++++++++++++++++++++++ItemGenerator.PostAwake()++++++++++++++++++++++++");
		}
	} // End of ItemGeneratorEx class
} // End of namespace
