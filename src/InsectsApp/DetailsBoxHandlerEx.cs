/*
 * Fills an insect details box. GetName turns an item id into a localized display name.
 * SetDetailsInfo looks the insect up by its unlocalized name and shows attack and defense grade
 * sprites and a size picture. The base class decides when these overrides run.
 */
using UnityEngine;

using GartaLin;

namespace InsectsApp
{
	public class DetailsBoxHandlerEx : DetailsBoxHandler
	{
		
		public DetailsBoxHandlerEx() : base() 
		{
		
		}
		
		protected override void Awake()
		{
			base.Awake();
		}
		
		protected override void Start()
		{
			base.Start();
		}
		
		void Update () 
		{

		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
		
		protected override string GetName(int itemId)
		{
			return LanguageXmlParser.GetWord(InsectsXmlParser.GetName(itemId));
		}


		protected override void SetDetailsInfo(int itemId)
		{
			string name					= InsectsXmlParser.GetName(itemId);
			
			InsectsXmlParser.InsectData mData	= InsectsXmlParser.GetData(name);
			// The grade sprite name is "grade" followed by the point value, so an attackPoint of 3
			// selects "grade3". The defense sprite below follows the same rule.
			powerSprite.spriteName		= "grade" + mData.Features.attackPoint;
			
			defenseSprite.spriteName	= "grade" + mData.Features.defensePoint;

			string sizeAtlasName		= "Size/Insects/Size_Insects";
			// The size atlas is loaded from Resources on each call. Within it, the sprite is named
			// after the insect.
			UIAtlas atlasRsc			= Resources.Load(sizeAtlasName,typeof(UIAtlas)) as UIAtlas;
			sizeSprite.atlas		= atlasRsc;
			sizeSprite.spriteName		= name;
		}
	}
}
