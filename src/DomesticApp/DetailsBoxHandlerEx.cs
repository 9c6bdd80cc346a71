/*
 * Fills the shared details box for the Domestic catalogue. Names are looked up through
 * DomesticXmlParser and translated by LanguageXmlParser, and the grade and size sprites come from
 * the parsed animal entry.
 */
namespace DomesticApp
{
	using UnityEngine;
	using GartaLin;

	public class DetailsBoxHandlerEx : DetailsBoxHandler
	{
		protected override void Awake ()
		{
			base.Awake();
		}
		
		void OnEnable()
		{
		}

		void OnDisable()
		{
		}

		protected override void Start ()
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
			// The marker ID resolves to the entry's name key, which is then used as the language
			// lookup word.
			return LanguageXmlParser.GetWord(DomesticXmlParser.GetName(itemId));
		}

		protected override void SetDetailsInfo(int itemId)
		{
			Debug.LogWarning("DomesticApp.DetailsBoxHandlerEx.SetDetailsInfo(), itemId:" + itemId);
			string name = DomesticXmlParser.GetName(itemId);
			DomesticXmlParser.AnimalData animalData = DomesticXmlParser.GetData(name);
			// Sprite names are built from the parsed points, so an attack point of 3 selects
			// "grade3" and an unparsed value gives "grade0".
			powerSprite.spriteName = "grade" + animalData.Features.attackPoint;
			defenseSprite.spriteName = "grade" + animalData.Features.defensePoint;

			// for size info
			string strAtlasPath = "Size/Domestic/Size_Domestic";
			// The size atlas is loaded on each call, and each size sprite must carry exactly the
			// animal's entry name.
			UIAtlas atlas = Resources.Load(strAtlasPath, typeof(UIAtlas)) as UIAtlas;
			sizeSprite.atlas = atlas;
			sizeSprite.spriteName = name;
		}
	}
}
