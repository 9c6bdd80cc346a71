// Stand-in for NGUI 3.x: UILabel, UISprite, UIAtlas and UICamera, which only hold what the code sets.
using UnityEngine;

/// <summary>A text label; nothing is drawn, the text and font are kept.</summary>
public class UILabel : MonoBehaviour
{
	[SerializeField] string mText = "";
	[SerializeField] Font mTrueTypeFont;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public Font trueTypeFont
	{
		get { return mTrueTypeFont; }
		set { mTrueTypeFont = value; }
	}
}

/// <summary>A sprite of an atlas; nothing is drawn, the atlas and sprite name are kept.</summary>
public class UISprite : MonoBehaviour
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}

/// <summary>A sprite atlas: a component on a view's root (Resources or a bundle's mainAsset).</summary>
public class UIAtlas : MonoBehaviour
{
}

/// <summary>
/// NGUI's event camera. Here the host sends the clicks itself (`click PATH` sends "OnClick"),
/// so this only has its enabled state.
/// </summary>
public class UICamera : MonoBehaviour
{
}
