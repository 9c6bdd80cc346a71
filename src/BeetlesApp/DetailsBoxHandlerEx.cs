using UnityEngine;
using GartaLin;

namespace BeetlesApp
{
	/// <summary>
	/// Details box for the beetles: the name, the attack and defence grades and the size picture.
	/// </summary>
	public class DetailsBoxHandlerEx : DetailsBoxHandler
	{
		protected override string GetName(int itemId)
		{
			return LanguageXmlParser.GetWord(BeetlesXmlParser.GetName(itemId));
		}

		protected override void SetDetailsInfo(int itemId)
		{
			string name = BeetlesXmlParser.GetName(itemId);
			BeetlesXmlParser.BeetleData data = BeetlesXmlParser.GetData(name);
			powerSprite.spriteName = "grade" + data.Features.attackPoint;
			defenseSprite.spriteName = "grade" + data.Features.defensePoint;
			// The size atlas holds a sprite named exactly like the beetle's configured name.
			sizeSprite.atlas = Resources.Load("Size/Beetles/Size_Beetles", typeof(UIAtlas)) as UIAtlas;
			sizeSprite.spriteName = name;
		}
	}
}
