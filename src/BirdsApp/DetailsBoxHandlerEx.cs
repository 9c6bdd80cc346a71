using UnityEngine;
using GartaLin;

namespace BirdsApp
{
	/// <summary>
	/// Details box for the birds: the name and the size picture.
	/// </summary>
	public class DetailsBoxHandlerEx : DetailsBoxHandler
	{
		protected override string GetName(int itemId)
		{
			return LanguageXmlParser.GetWord(BirdsXmlParser.GetName(itemId));
		}

		protected override void SetDetailsInfo(int itemId)
		{
			string name = BirdsXmlParser.GetName(itemId);
			// The size atlas holds a sprite named exactly like the bird's configured name.
			sizeSprite.atlas = Resources.Load("Size/Birds/Size_Birds", typeof(UIAtlas)) as UIAtlas;
			sizeSprite.spriteName = name;
		}
	}
}
