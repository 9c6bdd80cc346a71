/*
 * Builds the Solar System item selector in Normal mode. Awake finds the selector's camera, offset
 * table and background panel and starts PostAwake, while in either AR mode it destroys the whole
 * object at once. PostAwake waits in turn for the player's PlayerHandler, the SolarSystemXmlParser
 * data and the asset bundle list, then downloads the atlas. It keeps the selector camera and
 * background hidden until the player reports PostAwakeDone. LoadListener then creates one
 * SceneItem per parsed entry, and each item sends ItemSelected with its frame marker ID back to
 * this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GartaLin;

namespace SolarSystem
{
    public class ItemGeneratorEx : ItemGenerator
	{
		protected override void Awake()
		{
			Debug.LogWarning("SolarSystem.ItemGeneratorEx.Awake()");
			
			// A wrong product is only logged, and setup continues.
			if(GartaLinConfig.Product != GartaLinConfig._Product.SolarSystem)
			{
				Debug.LogError(string.Empty);
			}
			
            if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
            {
                // The selector starts on the whole planetary system entry.
                CurrentItemID = SolarSystemXmlParser.PlanetarySystemFrameMarkerID;
                
                atlasName = "Texture_SolarSystem";
                
                viewCameraT = transform.FindChild("UIRoot/View Camera");
                // Stores the view camera's starting height.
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
                // offsetTweenPosition is used even after the null log above, so a missing TweenPosition
                // throws here.
                offsetTweenPosition.onFinished.Add(tweenPositionDelegate);
                
                // PostAwake finishes setup over later frames, once the player and the parsed data
                // exist.
                StartCoroutine("PostAwake");
                IT_GestureEx.OnDisabledUserInteractionE += OnDisabledUserInteractionE;
            }
            else if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode ||
                    GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
            {
                // DestroyImmediate removes the object in this frame, so none of the selector
                // fields are set in AR modes.
                DestroyImmediate(gameObject);
            }
            else
            {
                // Any other mode is logged, and the object stays in place without setup.
                Debug.LogError(string.Empty);
            }
		}

        protected override IEnumerator PostAwake()
        {
            PlayerHandler playerHandler = null;
            // Polls once per frame because another component adds the handler; in Normal mode
            // PlayerSetupHandlerEx adds PlayerHandlerEx to the player object.
            while(playerHandler == null)
            {
			    yield return null;
                playerHandler = GartaLinUtilities.PlayerObj.GetComponent<PlayerHandler>();
            }

            // While the player is still loading, the selector camera and background stay hidden;
            // the code after the PostAwakeDone wait below turns them back on.
            if(!playerHandler.PostAwakeDone)
            {
                viewCameraT.GetComponent<Camera>().enabled = false;
                bgPanelObj.SetActive(false);
            }
			
            while(!SolarSystemXmlParser.Instance.ParsingDone)
            {
                yield return null;
            }
			
            // xmlDataList is the list LoadListener iterates, so it must be set before the download
            // starts.
            xmlDataList = SolarSystemXmlParser.Instance.DataList;

			if(GartaLinConfig.TestLocalModels)
			{
				// Runs the TestLocalModelsPostAwake coroutine on this component and waits for it;
				// this path skips the atlas download.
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
	                // The instance ID is passed as the listener ID so LoadListener can check that
	                // the callback belongs to this object.
	                yield return StartCoroutine(GlobalObjectUtilities.AssetBundleMngr.DownloadAssetBundle(
	                                            atlasName,
	                                            LoadListener,
	                                            gameObject.GetInstanceID()));
	            }
			}

            while(!playerHandler.PostAwakeDone)
            {
                yield return null;
            }

            viewCameraT.GetComponent<Camera>().enabled = true;
            bgPanelObj.SetActive(true);

            offsetObj.GetComponent<UITable>().repositionNow = true;
            uiDraggableCamera.Press(true);
			
			yield return null;
            
            Debug.LogWarning("+++++++++++++++++++++++++ItemGenerator.PostAwake()++++++++++++++++++++++++");
        }

        protected override void LoadListener(string error, AssetBundle bundle, int listenerId)
        {
            if(!string.IsNullOrEmpty(error))
            {
                Debug.LogError("error:" + error);
                return;
            }
			
            GameObject atlasObj = bundle.mainAsset as GameObject;

            // A mismatched listener ID is only logged, and the items are still built.
            if(listenerId != gameObject.GetInstanceID())
            {
                Debug.LogError(string.Empty);
            }
			
			Debug.Log("*****************************************************xmlDataList.Count:" + xmlDataList.Count);
            for(int i = 0; i < xmlDataList.Count; i++)
            {
                GameObject newItemObj = UIUtilities.UICreation(offsetObj, "NGUI_ItemSelector/SceneItem");
                newItemObj.name = "SceneItem" + i;
				
                SceneItemHandler sceneItemHandler = newItemObj.GetComponent<SceneItemHandler>();
                // The label text is the language lookup of the entry's name, the atlas comes from
                // the bundle's main asset, and the raw name is passed as well.
                sceneItemHandler.Set(LanguageXmlParser.GetWord(xmlDataList[i].Name), 
                                    atlasObj.GetComponent<UIAtlas>(), xmlDataList[i].Name);

                newItemObj.GetComponent<UIDragCamera>().draggableCamera = uiDraggableCamera;
                // Clicking an item sends ItemSelected to this object with the entry's
                // FrameMarkerID as identifier, so an entry with marker ID 12 sends 12.
                newItemObj.GetComponent<UIButtonMessageEx>().target = gameObject;
                newItemObj.GetComponent<UIButtonMessageEx>().functionName = "ItemSelected";
                newItemObj.GetComponent<UIButtonMessageEx>().Identifier = xmlDataList[i].FrameMarkerID;

                itemObjList.Add(newItemObj);
            }
        }
    }
}
