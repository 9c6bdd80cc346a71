/*
 * Fills the details box for one critter from CrittersXmlParser data: the name shown is translated
 * through LanguageXmlParser, and the power, defense and size sprites are chosen by name.
 */
using UnityEngine;


using GartaLin;

namespace CrittersApp
{
	public class DetailsBoxHandlerEx : DetailsBoxHandler
	{
		protected override void Awake()
		{
			base.Awake();
		}
		protected override void Start()
		{
			base.Start();
		}
		void Update()
		{
		}
		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
		
		protected override string GetName(int itemId)
		{
			return LanguageXmlParser.GetWord(CrittersXmlParser.GetName(itemId));
		}
		
		protected override void SetDetailsInfo(int itemId)
		{
			string itemName = CrittersXmlParser.GetName(itemId);
			CrittersXmlParser.AnimalData animalData = CrittersXmlParser.GetData(itemName);
			// Sprite names are built as "grade" plus the feature value, so an attackPoint of 3
			// selects the sprite "grade3".
			powerSprite.spriteName = "grade" + animalData.Features.attackPoint;
			defenseSprite.spriteName = "grade" + animalData.Features.defensePoint;
			
			
			string sizePath = "Size/Critters/Size_Critters";
			UIAtlas atlas = Resources.Load(sizePath, typeof(UIAtlas)) as UIAtlas;
			sizeSprite.atlas = atlas;
			// The size atlas is loaded from Resources on every call, and its sprite name must
			// equal the critter's XML name.
			sizeSprite.spriteName = itemName;
		}
	}
}
