/*
 * Fills one selector entry: a label with the item text and a sprite. Awake finds the UILabel and
 * UISprite children and applies the configured font. The Set overloads then set the text and
 * sprite name, taking the atlas from a Resources path or a passed UIAtlas, or keeping the current
 * one.
 */
using UnityEngine;
using GartaLin;

public class SceneItemHandler : MonoBehaviour 
{
	private UILabel uiLabel;
	private UISprite uiSprite;
	private UIAtlas uiAtlas;
	
	//<!--------------------------------------------------------------------->
	void Awake()
	{	
		// Set relies on these fields, so it needs Awake to have run first.
		uiLabel = transform.FindChild("UILabel").GetComponent<UILabel>();
		// Assigned even when no font is configured, unlike in DetailsBoxHandler.
		uiLabel.trueTypeFont = GartaLinConfig.GartaLinFont;
		
		uiSprite = transform.FindChild("UISprite").GetComponent<UISprite>();
	}
	
	//<!--------------------------------------------------------------------->
	void Start()
	{	
	}	
	
	//<!--------------------------------------------------------------------->
	void Update()
	{	
	}	
	
	//<!--------------------------------------------------------------------->
	public void Set(string text, string atlasPath, string spriteName)
	{	
		// Loaded on every call. A wrong path gives a null atlas on the sprite.
		uiAtlas = Resources.Load(atlasPath, typeof(UIAtlas)) as UIAtlas;
		uiLabel.text = text;
		uiSprite.atlas = uiAtlas;
		uiSprite.spriteName = spriteName;
	}
	
	//<!--------------------------------------------------------------------->
	public void Set(string text, UIAtlas atlas, string spriteName)
	{	
		uiLabel.text = text;
		uiSprite.atlas = atlas;
		uiSprite.spriteName = spriteName;
	}
	
	//<!--------------------------------------------------------------------->
	public void Set(string text, string spriteName)
	{	
		// Keeps whatever atlas the sprite already has.
		uiLabel.text = text;
		uiSprite.spriteName = spriteName;
	}
}
