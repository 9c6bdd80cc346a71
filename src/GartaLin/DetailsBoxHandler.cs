/*
 * Shows a details box for the item picked in the item selector. Each ItemGenerator.OnItemSelected
 * writes the item name with a typewriter effect, swaps the size sprite and slides the left panel
 * in, then the AutoHide coroutine slides it out after ten seconds. The bShow flag records whether
 * the panel is meant to be in view, and the hide button, a joystick touch and the timer all toggle
 * or clear it while driving the same left-panel TweenPosition. During observe view mode a
 * selection is only remembered, and it is shown when the view mode changes back.
 */
using UnityEngine;
using System.Collections;

namespace GartaLin
{
//<!--------------------------------------------------------------------->
public class DetailsBoxHandler : MonoBehaviour 
{
	/// <summary>
	/// Child "Label". Its UILabel shows the item name, and a fresh TypewriterEffectEx is added to
	/// it for each shown selection.
	/// </summary>
	protected GameObject nameLabelObj;
	protected GameObject hideButtonObj;
	private EventDelegate eventDelegateHideBtn;

	protected GameObject moreButtonObj;	
	private EventDelegate eventDelegateMoreBtn;
	
	/// <summary>
	/// Taken from the shared left panel, not from this box, so the whole panel moves. bShow is set
	/// true around PlayReverse and false around PlayForward.
	/// </summary>
	protected TweenPosition tweenPosition;
	protected TypewriterEffectEx typewriterEffect;

	/// <summary>
	/// Found in Awake under Power/Attack and Power/Defense. This class's SetDetailsInfo writes only
	/// sizeSprite.
	/// </summary>
	protected UISprite powerSprite;
	protected UISprite defenseSprite;
	protected UISprite sizeSprite;
	
	//<!--------------------------------------------------------------------->
	//<!--------------------------------------------------------------------->
	protected bool bShow = true;
	
	//<!--------------------------------------------------------------------->
	protected virtual void Awake()
	{	
		// In other run modes this only logs and Awake carries on.
		if (GartaLinConfig.appRunMode != GartaLinConfig.AppRunMode.Normal) 
		{
			Debug.LogError("");	
		}	
		
		// Static event. OnDestroy must remove it, or the event would keep calling this destroyed
		// instance.
		CNJoystickEx.OnFingerTouch += new CNJoystickEx.FingerTouchNotification(OnFingerTouchInJoystick);
	
		// If any of these children is missing, .gameObject on the null result throws, and Awake
		// stops before the event subscriptions below.
		nameLabelObj = transform.FindChild("Label").gameObject;
		// Without a configured font the prefab's own font stays.
		if (GartaLinConfig.GartaLinFont != null)
		{
			nameLabelObj.GetComponent<UILabel>().trueTypeFont = GartaLinConfig.GartaLinFont;
		}
		
		hideButtonObj = transform.FindChild("HideButton").gameObject;

		//more
		moreButtonObj = transform.FindChild("MoreButton").gameObject;
		
		tweenPosition = GartaLinUtilities.LeftPanelObj.GetComponent<TweenPosition>();
		
		powerSprite = transform.FindChild("Power/Attack/Sprite").GetComponent<UISprite>();
		defenseSprite = transform.FindChild("Power/Defense/Sprite").GetComponent<UISprite>();
		sizeSprite = transform.FindChild("Size/Sprite").GetComponent<UISprite>();
		
		// Subscribed in every mode, and OnDestroy always unsubscribes them too.
		ItemGenerator.OnItemSelected += new ItemGenerator.ItemSelectedNotification(OnItemSelected);
		ToolBoxHandler.OnViewModeChanged += new ToolBoxHandler.ViewModeChangeNotification(OnViewModeChanged);
	}	

	//<!--------------------------------------------------------------------->
	private void OnEnable()
	{
	}
	
	//<!--------------------------------------------------------------------->
	private void OnDisable()
	{
	}
			
	//<!--------------------------------------------------------------------->
	protected virtual void Start () 
	{
		// The EventDelegate names its method by string, so renaming HideButtonClick or
		// MoreButtonClick breaks the binding without a compile error.
		eventDelegateHideBtn = new EventDelegate(this, "HideButtonClick");
		hideButtonObj.GetComponent<UIButton>().onClick.Add(eventDelegateHideBtn);

		//more
		eventDelegateMoreBtn = new EventDelegate(this, "MoreButtonClick");
		moreButtonObj.GetComponent<UIButton>().onClick.Add(eventDelegateMoreBtn);
	}
	
	//-------------------------------
	void Update () 
	{
	}
	
	//<!--------------------------------------------------------------------->
	//<!--------------------------------------------------------------------->
	protected virtual void OnDestroy()
	{		
		// Removing a new delegate instance works because delegate equality compares target and
		// method.
		CNJoystickEx.OnFingerTouch -= new CNJoystickEx.FingerTouchNotification(OnFingerTouchInJoystick);

		ItemGenerator.OnItemSelected -= new ItemGenerator.ItemSelectedNotification(OnItemSelected);
		ToolBoxHandler.OnViewModeChanged -= new ToolBoxHandler.ViewModeChangeNotification(OnViewModeChanged);
	}
		
	//<!--------------------------------------------------------------------->
	private void OnFingerTouchInJoystick(GameObject obj)
	{		
		// A joystick touch only ever hides the panel. When it is already hidden, calling
		// HideButtonClick would toggle it back in.
		if (bShow)
		{
			HideButtonClick();
		}
	}	
	
	//<!--------------------------------------------------------------------->
	protected virtual string GetName(int itemId)
	{
		// Default-object name looked up in the language table. MoreButtonClick also uses it as the
		// article title.
		return LanguageXmlParser.GetWord(DefaultObjXmlParser.GetName(itemId));
	}	
	
	//<!--------------------------------------------------------------------->
	protected virtual void SetDetailsInfo(int itemId)
	{
		// The sprite is named after the item's default-object name. The atlas is reloaded from
		// Resources at a fixed path on every call, and a failed load leaves the sprite with a null
		// atlas.
		string sizeSpriteName = DefaultObjXmlParser.GetName(itemId);
		string atlasPath = "Size/Dinosaurs/Size_Dinosaurs";
		UIAtlas atlas = Resources.Load(atlasPath, typeof(UIAtlas)) as UIAtlas;
		sizeSprite.atlas = atlas;
		sizeSprite.spriteName = sizeSpriteName;
	}
	
	//<!--------------------------------------------------------------------->
	protected virtual void OnItemSelected(int itemId)
	{	
		if (GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal) 
		{
			// Removes the previous selection's typewriter so a new one can type the new text.
			if (nameLabelObj.GetComponent<TypewriterEffectEx>() != null)
			{
				Destroy(nameLabelObj.GetComponent<TypewriterEffectEx>());
			}
			
			// -1 is ItemGenerator's value for no selection; receiving it hides the box.
			if (itemId == -1)
			{
				Debug.LogError("Is it possible?");
				this.gameObject.SetActive(false);
			}
			else if(GlobalObjectUtilities.ObserveViewMode)
			{
				// Text and sprite are filled later, by OnViewModeChanged, once observe mode ends.
				bShowAfterObserve = true;
			}
			else
			{
				this.gameObject.SetActive(true);

				// Stops an earlier selection's timer so the ten seconds restart from this pick.
				// Stopping by name works only because AutoHide is started with the string
				// overload.
				StopCoroutine("AutoHide");
				tweenPosition.PlayReverse();
				bShow = true;		
				
				nameLabelObj.GetComponent<UILabel>().text = GetName(itemId);
				typewriterEffect = nameLabelObj.AddComponent<TypewriterEffectEx>();
				// At 40 characters per second, a 20-character name takes half a second to appear.
				typewriterEffect.charsPerSecond = 40;
				
				SetDetailsInfo(itemId);
				
				StartCoroutine("AutoHide");
			}
		}
		else
		{
			Debug.LogError("Is it possible?");	
		}
	}
	
	//<!--------------------------------------------------------------------->
	protected virtual void OnViewModeChanged(bool observeMode)
	{
		if (GartaLinConfig.appRunMode != GartaLinConfig.AppRunMode.Normal) 
		{
			Debug.LogError("");	
		}
		// Entering observe mode just hides the box. The pending flag and text are left as they
		// are.
		if (observeMode)
		{
			gameObject.SetActive(false);
			return;
		}
		//-------------
		//AR mode
	
		int currentItemId = -1;
		//NGUI_Dino/NGUI_ItemSelector
		if (GartaLinUtilities.NGUI_ItemSelectorObj != null)
		{
			// Reads the selection directly from the selector's ItemGenerator. It stays -1 when
			// that object is gone or nothing was picked yet.
			currentItemId = GartaLinUtilities.NGUI_ItemSelectorObj.GetComponent<ItemGenerator>().CurrentItemID;	
		}	

		// With nothing selected the box stays inactive.
		if (currentItemId == -1)
		{
			return;	
		}
		
		//-------------
		
		gameObject.SetActive(true);		
		// Refreshes content only if a selection arrived during observe mode; otherwise the
		// previous content is reshown. Either way the hide timer, stopped with the box, starts again.
		if (bShowAfterObserve)
		{
			bShowAfterObserve = false;
			
			StopCoroutine("AutoHide");
			tweenPosition.PlayReverse();
			bShow = true;		
			
			nameLabelObj.GetComponent<UILabel>().text = GetName(currentItemId);
			typewriterEffect = nameLabelObj.AddComponent<TypewriterEffectEx>();
			typewriterEffect.charsPerSecond = 40;
			
			SetDetailsInfo(currentItemId);
		}
		StartCoroutine("AutoHide");
	}	
	
	/// <summary>
	/// Set by OnItemSelected while observe mode is on, and cleared once OnViewModeChanged has shown
	/// that selection.
	/// </summary>
	private bool bShowAfterObserve = false;
	
	//<!--------------------------------------------------------------------->
	IEnumerator AutoHide()
	{
		// Counts down only while shown; if the panel is already hidden, the coroutine ends at
		// once.
		if (bShow)
		{
			yield return new WaitForSeconds(10); //幼儿园小班，10秒
			bShow = false;
			
			//-----------------
			tweenPosition.PlayForward();	
		}
	}
	//<!--------------------------------------------------------------------->
	protected virtual void HideButtonClick()
	{
		// Play(true) plays forward (hide) when bShow becomes false, and Play(false) plays reverse
		// (show) when it becomes true.
		bShow = !bShow;
		Debug.LogWarning("HideButtonClick(), bShow:" + bShow);
		
		tweenPosition.Play(!bShow);
	}
	
	//<!--------------------------------------------------------------------->
	protected virtual void MoreButtonClick()
	{
		// Uses the selection current at click time, converted to its localized name.
		int currentItemId = GartaLinUtilities.NGUI_ItemSelectorObj.GetComponent<ItemGenerator>().CurrentItemID;	
		string url = string.Empty;
		
		string name = GetName(currentItemId);
		
		// Korean, English and Chinese each open their own Wikipedia edition, and any other
		// language falls back to English. The name is appended without URL escaping.
		if (GartaLinConfig.mySystemLanauage == SystemLanguage.Korean)
		{
			url = "https://ko.wikipedia.org/wiki/" + name;
		}
		else if (GartaLinConfig.mySystemLanauage == SystemLanguage.English)
		{
			url = "https://en.wikipedia.org/wiki/" + name;
		}
		else if (GartaLinConfig.mySystemLanauage == SystemLanguage.Chinese)
		{
			url = "https://zh.wikipedia.org/wiki/" + name;
		}		
		else
		{
			url = "https://en.wikipedia.org/wiki/" + name;
		}
		Application.OpenURL(url);
	}
}
}
