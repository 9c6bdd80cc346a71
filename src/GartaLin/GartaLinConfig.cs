using UnityEngine;

namespace GartaLin
{
	/// <summary>
	/// Settings shared by every scene of a GartaLin product. The host (the app's first scene)
	/// sets Product and ProductName together; appRunMode is set by the main menu.
	/// </summary>
	public static class GartaLinConfig
	{
		#region Enums
		public enum AppRunMode
		{
			InitMode,
			Normal,
			ARMarkerMode,
			ARImageMode,
			ARUserDefined
		}
		
		/// <summary>
		/// Every product that code compares GartaLinConfig.Product against.
		/// </summary>
		public enum _Product
		{
			BDFunia,
			MonsterBlaster,
			PictureBook,
			SolarSystem,
			WildApp,
			SafariApp,
			InsectsApp,
			DomesticApp
		}
		#endregion Enums
		
		#region Settings
		public static AppRunMode appRunMode = AppRunMode.InitMode;
		
		public static _Product Product = _Product.DomesticApp;
		
		/// <summary>
		/// Key of this product's Product element in the product configuration.
		/// </summary>
		public static string ProductName = "DomesticApp";
		
		/// <summary>
		/// Asset bundle holding the TextAsset "ProductConfigurations".
		/// </summary>
		public static string ProductConfigXmlUrl = "Bundles/ProductConfigurations";
		
		public static SystemLanguage mySystemLanauage = SystemLanguage.English;
		
		/// <summary>
		/// Font for the item labels; null keeps the label's own font.
		/// </summary>
		public static Font GartaLinFont = null;
		
		/// <summary>
		/// True loads models, atlases and the jigsaw from Resources instead of asset bundles.
		/// </summary>
		public static bool TestLocalModels = false;
		#endregion Settings
	}
}
