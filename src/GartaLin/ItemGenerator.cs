/*
 * Builds the scrolling item selector in Normal run mode and broadcasts picks through the static
 * OnItemSelected event. In the AR modes the object destroys itself in Awake. Awake caches the view
 * camera, the Offset table and the bottom BgPanel, then starts PostAwake. PostAwake waits for the
 * player and the XML parsers, then creates one SceneItem per XML entry, with an atlas either
 * downloaded in LoadListener or loaded from Resources. Each item's UIButtonMessageEx calls
 * ItemSelected with its FrameMarkerID, which sets CurrentItemID, raises the event and starts
 * AutoHide. IT_GestureEx.DisableUserInteraction is set while the selector tweens and cleared when
 * the Offset tween finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GartaLin
{
//<!--------------------------------------------------------------------->
public class ItemGenerator:MonoBehaviour 
{
	/// <summary>
	/// The view camera under UIRoot. Its starting local y is stored in viewCameraPosY.
	/// </summary>
	protected Transform viewCameraT;
	protected float viewCameraPosY;
	protected UIDraggableCamera uiDraggableCamera;
	protected GameObject offsetObj;
	/// <summary>
	/// Every created SceneItem. OnDestroy destroys each one.
	/// </summary>
	protected List<GameObject> itemObjList = new List<GameObject>();
	
	/// <summary>
	/// -1 means nothing selected. Other handlers read this field directly, and ItemSelected ignores
	/// a click on the item that is already current.
	/// </summary>
	[HideInInspector]
	public int CurrentItemID = -1;
	
	//-------------------------
	public delegate void ItemSelectedNotification(int itemId);
	/// <summary>
	/// The empty default delegate keeps the event non-null, so NotifyItemSelection can raise it
	/// with no subscribers and no null check.
	/// </summary>
	public static event ItemSelectedNotification OnItemSelected = delegate{}; //定义事件的语法		

	/// <summary>
	/// Taken from DefaultObjXmlParser once parsing is done. One SceneItem is created per entry, in
	/// list order.
	/// </summary>
	protected List<BaseXmlParser._XmlData> xmlDataList;
	
	protected GameObject bgPanelObj;
	protected TweenPosition offsetTweenPosition;
	protected TweenPosition bgPanelTweenPosition;
	/// <summary>
	/// Kept so OnDestroy can remove the same delegate from the Offset tween's onFinished list.
	/// </summary>
	protected EventDelegate tweenPositionDelegate;
	
	//<!--------------------------------------------------------------------->
	//<!--------------------------------------------------------------------->
	//<!--------------------------------------------------------------------->
	
	//<!--------------------------------------------------------------------->
	protected virtual void Awake() 
	{
		Debug.LogWarning("GartaLin.ItemGenerator.Awake()");
		
		// For other products this only logs and Awake continues.
		if (GartaLinConfig.Product != GartaLinConfig._Product.BDFunia)
		{
			Debug.LogError("");
		}
		
		if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) 
		{
			//start
			atlasName = "Texture_Dinosaurs";
			
			viewCameraT = transform.FindChild("UIRoot/View Camera");
			viewCameraPosY = viewCameraT.localPosition.y;
			uiDraggableCamera = viewCameraT.GetComponent<UIDraggableCamera>();
			
			offsetObj = transform.FindChild("UIRoot/Anchor/Offset").gameObject;
			
			// Found under the global UI root rather than under this object. It tweens together
			// with the Offset table.
			bgPanelObj = GartaLinUtilities.UIRootObj.transform.FindChild("Anchor/Window/UIAnchor-Bottom/BgPanel").gameObject;
			offsetTweenPosition = offsetObj.GetComponent<TweenPosition>();
			// Only logs. The onFinished access just below would then throw.
			if (offsetTweenPosition == null)
			{
				Debug.LogError("");
			}
			bgPanelTweenPosition = bgPanelObj.GetComponent<TweenPosition>();
			
			//-------
			tweenPositionDelegate = new EventDelegate(this, "TweenPositionOnFinished");
			// Every finished Offset tween, in either direction, re-enables gestures through
			// TweenPositionOnFinished.
			offsetTweenPosition.onFinished.Add(tweenPositionDelegate);
			
			//-------
			StartCoroutine("PostAwake");
			
			// OnDestroy removes this only in Normal mode, matching this branch.
			IT_GestureEx.OnDisabledUserInteractionE += new IT_GestureEx.DisabledUserInteractionHandler(OnDisabledUserInteractionE);	
		}
		else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARMarkerMode)
		{
			// In both AR modes the selector removes itself at once, and the return keeps the rest
			// of Awake from running.
			DestroyImmediate(gameObject);
			return;	
		}
		else if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.ARImageMode)
		{
			DestroyImmediate(gameObject);
			return;	
		}
		else
		{
			Debug.LogError("");
		}
	}	
	
	//<!--------------------------------------------------------------------->
	protected virtual IEnumerator PostAwake()
	{
		// Polls once per frame until the player object has a PlayerHandler.
		PlayerHandler playerHandler = null;
		while (playerHandler == null)
		{
			yield return null;	
			playerHandler = GartaLinUtilities.PlayerObj.GetComponent<PlayerHandler>();
		}
		
		// If the player isn't ready, the camera and BgPanel are hidden while items are built. Both
		// are turned back on below.
		if (!playerHandler.PostAwakeDone)
		{
			viewCameraT.GetComponent<Camera>().enabled = false;
			bgPanelObj.SetActive(false);
		}

		//--------------->
		//默认的本地数据解析完毕
		while(!DefaultObjXmlParser.Instance.ParsingDone){
			yield return null;
		}
		// Read only after ParsingDone, so the list is complete before items are created.
		xmlDataList = DefaultObjXmlParser.Instance.DataList;
		
		if (GartaLinConfig.TestLocalModels)
		{
			// Local-model testing skips the asset bundle XML and the download, and builds items
			// from a Resources atlas instead.
			yield return StartCoroutine("TestLocalModelsPostAwake");
		}	
		else
		{

			//--------------->
			//打包好的assetbundle信息的xml解析完毕
			while(!AssetBundleXmlParser.ParsingDone){
				yield return null;
			}
			// The download coroutine is yielded, so PostAwake resumes only after it ends.
			// LoadListener builds the items when it reports.
			Debug.LogWarning("------------------ItemGenerator.PostAwake()--------------------");	
			
			//--------------
			if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				//--------------->
				yield return StartCoroutine( GlobalObjectUtilities.AssetBundleMngr.DownloadAssetBundle(atlasName, new AssetBundleHandler.LoadListener(LoadListener), gameObject.GetInstanceID()) );
			}	
		}
		//-----------
		
		while(!playerHandler.PostAwakeDone){
			// Second wait on the player, so the camera and BgPanel return only when both the items
			// and the player are ready.
			yield return null;
		}
		viewCameraT.GetComponent<Camera>().enabled = true;
		bgPanelObj.SetActive(true);
		
		// Makes the UITable lay out the newly created items.
		offsetObj.GetComponent<UITable>().repositionNow = true;
		
		//-----
		uiDraggableCamera.Press(true);	
		
		yield return null;
		Debug.LogWarning("+++++++++++++++++++++++++ItemGenerator.PostAwake()++++++++++++++++++++++++");	
	}	
	
	//<!--------------------------------------------------------------------->
	protected virtual void LoadListener(string error, AssetBundle bundle, int listenerId)
	{
		// On a download error no items are created and the selector stays empty.
		if (!string.IsNullOrEmpty(error))
		{
			Debug.LogError("error:" + error);
			return;	
		}
		
		// The bundle's main asset is an atlas prefab whose UIAtlas supplies every item's sprite.
		GameObject atlasObj = bundle.mainAsset as GameObject;
		// The id passed to DownloadAssetBundle comes back here. A different id is only logged, and
		// the items are still built.
		if (listenerId != gameObject.GetInstanceID())
		{
			Debug.LogError("");
		}

		Debug.Log("*****************************************************xmlDataList.Count:" + xmlDataList.Count);		
		
		for (int i = 0; i < xmlDataList.Count; i++)
		{	
			// For each entry: the label gets the localized name and the sprite gets the same name
			// in the atlas. The third entry, for example, becomes "SceneItem2".
			GameObject itemObj = UIUtilities.UICreation(offsetObj, "NGUI_ItemSelector/SceneItem");
			itemObj.name = "SceneItem" + i;
			SceneItemHandler itemHandler = itemObj.GetComponent<SceneItemHandler>();
			
			itemHandler.Set(LanguageXmlParser.GetWord(xmlDataList[i].Name), atlasObj.GetComponent<UIAtlas>(), xmlDataList[i].Name);
			itemObj.GetComponent<UIDragCamera>().draggableCamera = uiDraggableCamera;
			itemObj.GetComponent<UIButtonMessageEx>().target = gameObject;
			itemObj.GetComponent<UIButtonMessageEx>().functionName = "ItemSelected";
			// This FrameMarkerID is the id that ItemSelected stores and broadcasts.
			itemObj.GetComponent<UIButtonMessageEx>().Identifier = xmlDataList[i].FrameMarkerID;
			itemObjList.Add(itemObj);
		}		
	}	
	
	//<!--------------------------------------------------------------------->
	protected virtual IEnumerator TestLocalModelsPostAwake()
	{
		//create Offset content
		for (int i = 0; i < xmlDataList.Count; i++)
		{	
			GameObject itemObj = UIUtilities.UICreation(offsetObj, "NGUI_ItemSelector/SceneItem");
			itemObj.name = "SceneItem" + i;
			SceneItemHandler itemHandler = itemObj.GetComponent<SceneItemHandler>();
			
			// Same build as LoadListener, but each item loads the atlas from Resources under
			// "UIAtlas/" plus atlasName.
			string atlasPath = "UIAtlas/" + atlasName;
			itemHandler.Set(LanguageXmlParser.GetWord(xmlDataList[i].Name), atlasPath, xmlDataList[i].Name);
			itemObj.GetComponent<UIDragCamera>().draggableCamera = uiDraggableCamera;
			itemObj.GetComponent<UIButtonMessageEx>().target = gameObject;
			itemObj.GetComponent<UIButtonMessageEx>().functionName = "ItemSelected";
			itemObj.GetComponent<UIButtonMessageEx>().Identifier = xmlDataList[i].FrameMarkerID;
			itemObjList.Add(itemObj);
		}	

		//All Tasks DONE.....
		yield return null;
	}
	
	
	//<!---------------------------------------------------------------------> End of Generate
	//<!---------------------------------------------------------------------> End of Generate
	//<!---------------------------------------------------------------------> End of Generate
	
	
	
	
	
	//<!--------------------------------------------------------------------->
	protected virtual void Start() 
	{
	}
	
	//<!--------------------------------------------------------------------->
	protected virtual void Update() 
	{
	}
	
	//<!--------------------------------------------------------------------->
	protected virtual void OnDestroy() 
	{
		Debug.Log("GartaLin.ItemGenerator.OnDestroy()");

		// Runs in every mode, but the list is filled only in Normal mode.
		for (int i = 0; i < itemObjList.Count; i++)
		{	
			UIUtilities.UIDestroy(itemObjList[i]);
		}		
		
		// The tween delegate and gesture subscription exist only in Normal mode, so only that mode
		// removes them.
		if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) 
		{		
			offsetTweenPosition.onFinished.Remove(tweenPositionDelegate);
			IT_GestureEx.OnDisabledUserInteractionE -= new IT_GestureEx.DisabledUserInteractionHandler(OnDisabledUserInteractionE);
		}
	}	

	//<!--------------------------------------------------------------------->
	protected virtual void OnDisabledUserInteractionE(bool disabled)
	{
		// While gestures are disabled, the selector's UICamera stops handling input.
		viewCameraT.GetComponent<UICamera>().enabled = ! disabled;
	}	
	
	//<!--------------------------------------------------------------------->
	public virtual void ItemSelected(GameObject obj)
	{
		int itemId = obj.GetComponent<UIButtonMessageEx>().Identifier;
		
		// Re-clicking the current item does nothing: no event and no auto-hide.
		if (CurrentItemID == itemId)
		{
			Debug.LogWarning("Same itemId, So Ignore!!!!!");
			return;
		}
		
		Debug.Log("ItemGenerator.ItemSelected(), id:" + itemId);
		CurrentItemID = itemId;

		// Subscribers such as DetailsBoxHandler and RightButtonsHandler run synchronously here,
		// before AutoHide starts.
		NotifyItemSelection(CurrentItemID);
		
		StartCoroutine("AutoHide");
	}
	
	//<!--------------------------------------------------------------------->
	protected void NotifyItemSelection(int id)
	{
		OnItemSelected(id);
	}
	
	//<!--------------------------------------------------------------------->
	protected virtual void TweenPositionOnFinished()
	{
		Debug.LogWarning("ItemGenerator.TweenPositionOnFinished()");
		// Runs after each Offset tween, ending the block set by HideButtonClick or AutoHide.
		IT_GestureEx.DisableUserInteraction = false;
	}	
	
	//<!--------------------------------------------------------------------->
	public void HideButtonClick()
	{
		// Hiding plays forward and showing plays reverse, for Offset and BgPanel together.
		bShow = !bShow;
		Debug.LogWarning("ItemGenerator.HideButtonClick(), bShow:" + bShow);
		// Stays blocked until the Offset tween finishes.
		IT_GestureEx.DisableUserInteraction = true;
		
		offsetTweenPosition.Play(!bShow);
		bgPanelTweenPosition.Play(!bShow);
	}	
	
	/// <summary>
	/// True while the selector is in view. HideButtonClick toggles it and AutoHide clears it.
	/// </summary>
	bool bShow = true;
	
	//<!--------------------------------------------------------------------->
	IEnumerator AutoHide()
	{
		// When already hidden, gestures are not blocked and nothing plays.
		if (!bShow)
		{
			yield break;	
		}
		
		IT_GestureEx.DisableUserInteraction = true;
		// The slide starts 0.5 s after a pick. Gestures stay blocked from the pick until the
		// Offset tween ends.
		yield return new WaitForSeconds(0.5f);
		bShow = false;
		
		offsetTweenPosition.PlayForward();
		bgPanelTweenPosition.PlayForward();
	}
	
	
	
	
	
	
	//<!--------------------------------------------------------------------->
	//<!--------------------------------------------------------------------->
	protected string atlasName = "Texture_Dinosaurs";
	
	//<!--------------------------------------------------------------------->
}
}
