/*
 * Builds the scrolling item list only in Normal run mode and destroys its own game object in
 * either AR mode. Awake caches the view camera, the offset table and the background panel,
 * subscribes to the offset tween's finish event and starts PostAwake. PostAwake waits for the
 * player handler and the critter XML. It then runs the local test path, or waits for the
 * asset-bundle XML and downloads the atlas. Last, it waits for the player's PostAwakeDone before
 * showing the camera and panel and laying out the table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using GartaLin;
namespace CrittersApp
{
	public class ItemGeneratorEx : ItemGenerator
	{
		protected override void Awake()
		{
			Debug.LogWarning("ItemGeneratorEx.Awake()");
			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				atlasName = "Texture_Critters";
				
				viewCameraT = this.transform.FindChild("UIRoot/View Camera");
				viewCameraPosY = viewCameraT.localPosition.y;
				uiDraggableCamera = viewCameraT.GetComponent<UIDraggableCamera>();
				
				offsetObj = this.transform.FindChild("UIRoot/Anchor/Offset").gameObject;
				bgPanelObj = GartaLinUtilities.UIRootObj.transform.FindChild("Anchor/Window/UIAnchor-Bottom/BgPanel").gameObject;
				
				offsetTweenPosition = offsetObj.GetComponent<TweenPosition>();
				if(offsetTweenPosition == null)
				{
					Debug.LogError(string.Empty);
				}
				bgPanelTweenPosition = bgPanelObj.GetComponent<TweenPosition>();
				
				tweenPositionDelegate = new EventDelegate(this, "TweenPositionOnFinished");
				offsetTweenPosition.onFinished.Add(tweenPositionDelegate);
				
				base.StartCoroutine("PostAwake");
				
				IT_GestureEx.OnDisabledUserInteractionE += OnDisabledUserInteractionE;
			}
			else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
			{
				// DestroyImmediate removes the object during Awake, and the return skips all
				// Normal-mode setup.
				GameObject.DestroyImmediate(this.gameObject);
				return;
			}
			else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
			{
				GameObject.DestroyImmediate(this.gameObject);
				return;
			}
			else
			{
				Debug.LogError(string.Empty);
			}
		}//Awake
		
		protected override IEnumerator PostAwake()
		{
			PlayerHandler playerHandler = null;
			// Polls once per frame until the player object carries a PlayerHandler.
			while (playerHandler == null)
			{
				yield return null;
				playerHandler = GartaLinUtilities.PlayerObj.GetComponent<PlayerHandler>();
			}
			// If the player is not ready, the list camera and background stay hidden until the
			// wait further down ends.
			if (!playerHandler.PostAwakeDone)
			{
				viewCameraT.GetComponent<Camera>().enabled = false;
				bgPanelObj.SetActive(false);
			}
			
			while (!CrittersXmlParser.Instance.ParsingDone)
			{
				yield return null;
			}
			xmlDataList = CrittersXmlParser.Instance.DataList;
			
			if (GartaLinConfig.TestLocalModels)
			{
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
					yield return StartCoroutine(GlobalObjectUtilities.AssetBundleMngr.DownloadAssetBundle(atlasName, LoadListener, gameObject.GetInstanceID()));
				}
			}
			
			while (!playerHandler.PostAwakeDone)
			{
				yield return null;
			}
			viewCameraT.GetComponent<Camera>().enabled = true;
			bgPanelObj.SetActive(true);
			
			// The table is laid out again only after the camera and panel are visible.
			offsetObj.GetComponent<UITable>().repositionNow = true;
			uiDraggableCamera.Press(true);			
			yield return null;
			
			Debug.LogWarning("+++++++++++++++++++++++++ItemGenerator.PostAwake()++++++++++++++++++++++++");
		}//PostAwake
	}
}
