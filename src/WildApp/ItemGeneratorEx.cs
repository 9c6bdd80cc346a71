/*
 * Sets up the scrolling item list, which exists only in Normal mode, and reveals it once its data
 * and the player's models are ready. Awake finds the view camera, offset table and bottom
 * background panel, hooks the offset tween's finish callback and starts PostAwake. In either AR
 * mode the whole object is destroyed at once. PostAwake waits for a PlayerHandler and hides the
 * camera and panel while the player is still loading. It then waits for WildXmlParser, loads the
 * items, and shows the list only after the player reports PostAwakeDone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using CNDataStructure;
using CNUtilities;
using GartaLin;

namespace WildApp
{
    public class ItemGeneratorEx : ItemGenerator
    {
        protected override void Awake()
        {
            Debug.LogWarning("ItemGeneratorEx.Awake()");

            if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
            {
                atlasName = "Texture_Wild";

                viewCameraT = transform.FindChild("UIRoot/View Camera");
                // Records the camera height before any drag can move it.
                viewCameraPosY = viewCameraT.localPosition.y;

                uiDraggableCamera = viewCameraT.GetComponent<UIDraggableCamera>();
                offsetObj = transform.FindChild("UIRoot/Anchor/Offset").gameObject;
                bgPanelObj = GartaLinUtilities.UIRootObj.transform.FindChild("Anchor/Window/UIAnchor-Bottom/BgPanel").gameObject;

                offsetTweenPosition = offsetObj.GetComponent<TweenPosition>();
                if (offsetTweenPosition == null)
                {
                    Debug.LogError("");
                }
                bgPanelTweenPosition = bgPanelObj.GetComponent<TweenPosition>();
                tweenPositionDelegate = new EventDelegate(this, "TweenPositionOnFinished");
                offsetTweenPosition.onFinished.Add(tweenPositionDelegate);

                StartCoroutine("PostAwake");

                IT_GestureEx.OnDisabledUserInteractionE += OnDisabledUserInteractionE;
            }
            else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
            {
                // DestroyImmediate removes the object within this frame, so its Start and
                // PostAwake never run in the AR modes.
                DestroyImmediate(gameObject);
            }
            else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
            {
                DestroyImmediate(gameObject);
            }
            else
            {
                Debug.LogError("");
            }


        }

        protected override IEnumerator PostAwake()
        {
            PlayerHandler playerHandler = null;
            // The player component may be added after this object, so it is polled each frame
            // until it is present.
            while (playerHandler == null)
            {
                yield return null;
                playerHandler = GartaLinUtilities.PlayerObj.GetComponent<PlayerHandler>();
            }

            // The camera and panel are hidden only if the player is still loading; they are
            // switched back on at the end in either case.
            if (!playerHandler.PostAwakeDone)
            {
                viewCameraT.GetComponent<Camera>().enabled = false;
                bgPanelObj.SetActive(false);
            }

            while (!WildXmlParser.Instance.ParsingDone)
            {
                yield return null;
            }

            xmlDataList = WildXmlParser.Instance.DataList;

            if (GartaLinConfig.TestLocalModels)
            {
                yield return StartCoroutine("TestLocalModelsPostAwake");
            }
            else
            {
				
		        // Waits for the bundle list to be parsed before requesting the atlas bundle.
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

            // Holds the list back until the player's models are ready, so the list never appears
            // ahead of them.
            while (!playerHandler.PostAwakeDone)
            {
                yield return null;
            }


            viewCameraT.GetComponent<Camera>().enabled = true;
            bgPanelObj.SetActive(true);
            // The table is told to lay out its children again now that it is visible, and the
            // draggable camera receives Press(true).
            offsetObj.GetComponent<UITable>().repositionNow = true;
            uiDraggableCamera.Press(true);

            yield return null;

            Debug.LogWarning("+++++++++++++++++++++++++ItemGenerator.PostAwake()++++++++++++++++++++++++");
        }
    }
}
