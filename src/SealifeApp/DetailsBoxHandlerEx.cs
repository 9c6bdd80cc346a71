/*
 * Fills the details box for a selected sea creature. GetName turns an item id into a localized
 * display name. SetDetailsInfo looks up the creature's record and points the power, defense and
 * size sprites at matching art.
 */
using UnityEngine;
using GartaLin;

namespace SealifeApp {
public class DetailsBoxHandlerEx : DetailsBoxHandler {
	protected override void Awake () {
		base.Awake();
	}
	
	void OnEnable () {
	}
	
	void OnDisable () {	
	}

	protected override void Start () {
		base.Start();
	}
	
	void Update () {
	}
	
	protected override void OnDestroy () {
		base.OnDestroy();
	}
	
	protected override string GetName (int itemId) {
		return LanguageXmlParser.GetWord(SealifeXmlParser.GetName(itemId));
	}

	protected override void SetDetailsInfo (int itemId) {
		Debug.LogWarning("SealifeApp.DetailsBoxHandlerEx.SetDetailsInfo(), itemId:" + itemId);

		string name = SealifeXmlParser.GetName(itemId);
		SealifeXmlParser.AnimalData data = SealifeXmlParser.GetData(name);
		
		// Sprite names are built from the grade numbers, so an attackPoint of 3 selects sprite
		// "grade3".
		powerSprite.spriteName = "grade" + data.Features.attackPoint;
		defenseSprite.spriteName = "grade" + data.Features.defensePoint;

		string uiResourcePath = "Size/Sealife/Size_Sealife";
		UIAtlas uiAtlas = Resources.Load(uiResourcePath, typeof(UIAtlas)) as UIAtlas;
		sizeSprite.atlas = uiAtlas;
		// The raw record name, not the localized one, keys the size sprite, so each creature needs
		// a sprite of that exact name in the atlas.
		sizeSprite.spriteName = name;
	}
} // End of DetailsBoxHandlerEx class
} // End of namespace
