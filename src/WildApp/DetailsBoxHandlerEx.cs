/*
 * Fills an animal's details box. The title is the parser's name for the item, passed through
 * LanguageXmlParser. SetDetailsInfo picks grade sprites from the animal's attack and defense
 * points, and picks the size sprite from a resource atlas by that same name.
 */
using UnityEngine;

using CNUtilities;
using GartaLin;
using WildApp;

namespace WildApp
{
    public class DetailsBoxHandlerEx : DetailsBoxHandler
    {
		protected override void Awake()
		{
			base.Awake();
		}
		
		private void OnEnable() {
		}
		
		private void OnDisable() {
		}
		
		protected override void Start()
		{
			base.Start();
		}

        private void Update()
        {
        }
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

        protected override string GetName(int itemId)
        {
            return LanguageXmlParser.GetWord(WildApp.WildXmlParser.GetName(itemId));
        }

		protected override void SetDetailsInfo(int itemId)
		{
			Debug.LogWarning("WildApp.DetailsBoxHandler.SetDetailsInfo(), itemId:" + itemId);

            string name = WildApp.WildXmlParser.GetName(itemId);
            WildApp.WildXmlParser.AnimalData data = WildApp.WildXmlParser.GetData(name);

            // Sprite names are built from the point value, so an attack point of 3 selects
            // "grade3".
            powerSprite.spriteName = "grade" + data.Features.attackPoint;
            defenseSprite.spriteName = "grade" + data.Features.defensePoint;
            string path = "Size/Wild/Size_Wild";

            // The atlas is loaded on each call, and the animal name is used directly as the sprite
            // name inside it.
            UIAtlas atlas = Resources.Load(path, typeof(UIAtlas)) as UIAtlas;
            sizeSprite.atlas = atlas;
            sizeSprite.spriteName = name;
        }
    }
}
