using UnityEngine;
using GartaLin;

namespace Dinosaurs
{
	/// <summary>
	/// Details box for the dinosaurs: the name and the size picture.
	/// </summary>
	public class DetailsBoxHandlerEx : DetailsBoxHandler
	{
		protected override string GetName(int itemId)
		{
			return LanguageXmlParser.GetWord(DinosaursXmlParser.GetName(itemId));
		}

		protected override void SetDetailsInfo(int itemId)
		{
			string name = DinosaursXmlParser.GetName(itemId);
			// The size atlas holds a sprite named exactly like the dinosaur's configured name.
			sizeSprite.atlas = Resources.Load("Size/Dinosaurs/Size_Dinosaurs", typeof(UIAtlas)) as UIAtlas;
			sizeSprite.spriteName = name;
		}
	}
}
