using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DomesticApp;
using GartaLin;
using PictureBook;
using UnityEngine;
using Xunit;

namespace GartaLinTests
{
	/// <summary>Issue 3: DomesticApp's main menu, from start-up to the mode's scene.</summary>
	public class MenuTests
	{
		const string ProductConfigXmlUrl = "Bundles/ProductConfigurations";

		/// <summary>Records how far left the carousel holder went.</summary>
		class LeftmostX : MonoBehaviour
		{
			public float Value;
			void LateUpdate() { Value = Mathf.Min(Value, transform.position.x); }
		}

		/// <summary>
		/// NonPublic is included so private statics can be set; a wrong name makes GetField return
		/// null and SetValue throw.
		/// </summary>
		static void SetStatic(System.Type type, string name, object value)
		{
			type.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
		}

		/// <summary>
		/// The field must hold an IDictionary, or the cast throws.
		/// </summary>
		static void ClearStatic(System.Type type, string name)
		{
			// Reflection alone does not run a type's static initialisers: a table not yet made would read as null.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			((System.Collections.IDictionary)type.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null)).Clear();
		}

		/// <summary>
		/// The project keeps its parsed data and flags in statics, as a fresh app process would start them;
		/// the settings of the run are set here, then the menu is started and its start-up run.
		/// </summary>
		internal static void StartMenu(SystemLanguage language = SystemLanguage.English, string productConfigXmlUrl = ProductConfigXmlUrl, int frames = 200, string product = "DomesticApp", string mode = null)
		{
			// Statics live for the whole test process, so any static the project adds and this
			// list leaves out carries from one test into the next.
			EngineHost.Reset();
			ClearStatic(typeof(ProductConfigXmlParser), "IndexDictionary");
			ClearStatic(typeof(AssetBundleXmlParser), "IndexDictionary");
			AssetBundleXmlParser.DataList = null;
			AssetBundleXmlParser.ParsingDone = false;
			ClearStatic(typeof(LanguageXmlParser), "WordDictionary");
			LanguageXmlParser.ParsingPhase = 0;
			ClearStatic(typeof(BaseXmlParser), "dataDictionary");
			DomesticXmlParser.IdDictionary.Clear();
			CrittersApp.CrittersXmlParser.IdDictionary.Clear();
			SealifeApp.SealifeXmlParser.IdDictionary.Clear();
			BeetlesApp.BeetlesXmlParser.IdDictionary.Clear();
			InsectsApp.InsectsXmlParser.IdDictionary.Clear();
			SolarSystem.SolarSystemXmlParser.IdDictionary.Clear();
			WildApp.WildXmlParser.IdDictionary.Clear();
			SafariApp.SafariXmlParser.IdDictionary.Clear();
			ImageTargetXmlParser.IndexDictionary.Clear();
			SetStatic(typeof(MainMenuHandler), "gartalinAdsShow", false);
			// Tests that lock input through IT_GestureEx.DisableUserInteraction rely on this to
			// unlock it for the next test.
			SetStatic(typeof(IT_GestureEx), "disableUserInteraction", false);
			MonsterBlaster.MainMover.sliding = false;
			GartaLinConfig.appRunMode = GartaLinConfig.AppRunMode.InitMode;
			GlobalObjectUtilities.ObserveViewMode = false;
			GlobalObjectUtilities.JigsawMode = false;
			GartaLinConfig.mySystemLanauage = language;
			GartaLinConfig.ProductConfigXmlUrl = productConfigXmlUrl;
			EngineHost.Start(product, mode);
			EngineHost.Run(frames);
		}

		static MainMoverEx Holder { get { return EngineHost.Find("AppSelection/GUI/MainHolder").GetComponent<MainMoverEx>(); } }

		static string ErrorText { get { return EngineHost.Find("UITopmost/ErrorDlg/Label").GetComponent<UILabel>().text; } }

		[Fact]
		public void StartUpReadsTheConfigurationsShowsTheAdAndFetchesTheJigsawBundlesBeforeTouch()
		{
			// No frames are run here, so the loop sees the update dialog from its first frame.
			StartMenu(frames: 0);
			GameObject updateDlg = EngineHost.Find("UITopmost/UpdateDlg");
			bool dialogSeen = false;
			// For as long as the update dialog shows, touch and the topmost UI camera must both
			// stay off.
			for (int i = 0; i < 200; i++)
			{
				EngineHost.Run(1);
				if (updateDlg.activeSelf)
				{
					dialogSeen = true;
					Assert.False(Holder.IsTouchEnabled);
					Assert.False(GlobalObjectUtilities.UITopmostCamera.enabled);
				}
			}

			Assert.True(dialogSeen);
			Assert.False(updateDlg.activeSelf);
			Assert.True(ProductConfigXmlParser.Instance.ParsingDone);
			Assert.Equal(7, AssetBundleXmlParser.DataList.Count);
			Assert.True(Caching.IsVersionCached("Bundles/Jigsaw", 1));
			Assert.True(Caching.IsVersionCached("Bundles/JigsawImage", 1));
			Assert.True(Holder.IsTouchEnabled);
			Assert.True(GlobalObjectUtilities.UITopmostCamera.enabled);

			// A second parser reads the same products into its own list.
			GlobalObjectUtilities.DataObject.AddComponent<ProductConfigXmlParser>();
			EngineHost.Run(20);
			Assert.True(ProductConfigXmlParser.Instance.ParsingDone);

			// The ad is asked for once per run, also when the menu is loaded again.
			Application.LoadLevel(1);
			EngineHost.Run(200);
			Assert.Single(EngineHost.Log, l => l == "Log: Ads: would show banner, rate 30");
			Assert.DoesNotContain(EngineHost.Log, l => l.Contains("interstitial"));
		}

		[Fact]
		public void AFailedDownloadOrAnUnreadableProductConfigurationShowsTheErrorDialog()
		{
			// Each StartMenu resets the statics, so the three broken configurations are tried one
			// at a time.
			StartMenu(productConfigXmlUrl: "tests/Data/Menu/BrokenJigsaw/ProductConfigurations");
			Assert.True(GlobalObjectUtilities.ErrorDlgObj.activeSelf);
			Assert.StartsWith("Couldn't open file ", ErrorText);
			Assert.EndsWith("NoSuchBundle", ErrorText);
			// When a bundle fails to download, the menu never finishes its post-awake step.
			Assert.False(EngineHost.Find("MainMenu").GetComponent<MainMenuHandler>().PostAwakeDone);

			StartMenu(productConfigXmlUrl: "Bundles/NoSuchProductConfigurations");
			Assert.True(GlobalObjectUtilities.ErrorDlgObj.activeSelf);
			Assert.StartsWith("Couldn't open file ", ErrorText);
			Assert.EndsWith("NoSuchProductConfigurations\r\nPleas try again later.", ErrorText);

			StartMenu(productConfigXmlUrl: "tests/Data/Menu/NoBundleList/ProductConfigurations");
			Assert.True(GlobalObjectUtilities.ErrorDlgObj.activeSelf);
			Assert.EndsWith("NoSuchBundleList\r\nPleas try again later.", ErrorText);
			// Each failure has to reach the dialog without an exception being logged.
			Assert.DoesNotContain(EngineHost.Log, l => l.StartsWith("Exception:"));
		}

		[Theory]
		[InlineData("ep_1_button", GartaLinConfig.AppRunMode.Normal)]
		[InlineData("ep_2_button", GartaLinConfig.AppRunMode.ARMarkerMode)]
		[InlineData("ep_3_button", GartaLinConfig.AppRunMode.ARImageMode)]
		public void AModeButtonSetsTheModeParsesTheDataAndLoadsSceneTwo(string button, GartaLinConfig.AppRunMode mode)
		{
			StartMenu();
			EngineHost.Tap(button);
			EngineHost.Run(100);

			Assert.Equal(mode, GartaLinConfig.appRunMode);
			Assert.Equal(3, DomesticXmlParser.Instance.DataList.Count);
			// The image-target parser may not exist outside image mode, so it is checked for null
			// first.
			Assert.Equal(mode == GartaLinConfig.AppRunMode.ARImageMode, ImageTargetXmlParser.Instance != null && ImageTargetXmlParser.Instance.ParsingDone);
			Assert.True(Caching.IsVersionCached("Bundles/Scene_GartaLin", 1));
			Assert.Equal(2, Application.loadedLevel);
			Assert.Equal("GartaLin", Application.loadedLevelName);
			Assert.Null(EngineHost.Find("MainMenu"));
		}

		[Fact]
		public void TheCarouselFollowsADragBetweenTheFirstAndLastButtonButNotWhileInputIsLocked()
		{
			StartMenu();
			LeftmostX leftmost = Holder.gameObject.AddComponent<LeftmostX>();
			EngineHost.Drag(-200, 0);
			// A 200-pixel drag moves the holder no further than -30, the last button's bound.
			Assert.InRange(leftmost.Value, -30f, -5f);
			Assert.InRange(Holder.transform.position.x, -30f, 0f);

			// Held between the first button (x 0) and the last (x 30): the holder's x runs from 0 to -30.
			Holder.transform.position = new Vector3(-100, 0, 0);
			EngineHost.Run(1);
			Assert.Equal(-30f, Holder.transform.position.x);
			Holder.transform.position = new Vector3(5, 0, 0);
			EngineHost.Run(1);
			Assert.Equal(0f, Holder.transform.position.x);
			// Moving the first button to local x -10 moves the upper bound to 10, because the
			// holder's x is held at minus the button's x.
			EngineHost.Find("AppSelection/GUI/MainHolder/ep_1_button").transform.localPosition = new Vector3(-10, 0, 0);
			Holder.transform.position = new Vector3(20, 0, 0);
			EngineHost.Run(1);
			Assert.Equal(10f, Holder.transform.position.x);

			// LeftmostX keeps only the minimum, so it is reset before the second drag.
			leftmost.Value = 0;
			IT_GestureEx.DisableUserInteraction = true;
			EngineHost.Drag(-200, 0);
			Assert.Equal(0f, leftmost.Value);
		}

		[Fact]
		public void TheProductPageOpensForTheSystemLanguage()
		{
			StartMenu();
			foreach (SystemLanguage language in new[] { SystemLanguage.Korean, SystemLanguage.Chinese, SystemLanguage.English, SystemLanguage.French })
			{
				GartaLinConfig.mySystemLanauage = language;
				EngineHost.Click("UICamera/UIAnchor-Bottom/ButtonBlog");
			}
			// The last path segment is the language code: Korean gives "ko", Chinese "zh", and
			// English and French both give "en".
			Assert.Equal(new[] { "ko", "zh", "en", "en" }, EngineHost.OpenedUrls.Select(u => u.Substring(u.LastIndexOf('/') + 1)));
		}

		[Fact]
		public void TheMenuLabelsShowTheConfiguredLanguage()
		{
			StartMenu(SystemLanguage.Korean);
			Assert.Equal("가축", EngineHost.Find("UICamera/UIAnchor-Top/Title").GetComponent<UILabel>().text);
			Assert.Equal("더 많은 앱", EngineHost.Find("UICamera/UIAnchor-Bottom/ButtonBlog/Label").GetComponent<UILabel>().text);
			Assert.Equal("말", LanguageXmlParser.GetWord("Horse"));
			// An unknown word comes back as the key itself.
			Assert.Equal("No such word", LanguageXmlParser.GetWord("No such word"));
		}

		[Fact]
		public void TheParsedDataAnswersTheLookups()
		{
			StartMenu();
			EngineHost.Tap("ep_2_button");
			EngineHost.Run(100);

			Assert.Equal("Cat", DomesticXmlParser.GetName(1));
			DomesticXmlParser.AnimalData horse = DomesticXmlParser.GetData("Horse");
			Assert.Equal(3, horse.Features.defensePoint);
			Assert.Equal(0.8f, horse.AniSpeed.Walk);
			Assert.Equal(2, BaseXmlParser.GetFrameMarkerID("Horse"));
			Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), BaseXmlParser.GetScaleProperty("Dog").Observe);
			Assert.Equal(PictureBookXmlParser.XmlData.Motion.Walk, PictureBookXmlParser.GetMotion("Dog"));
			Assert.Equal(PictureBookConfig._Category.Domestic, PictureBookXmlParser.GetCategory("Cat"));

			Assert.Equal("Bundles/Horse", AssetBundleXmlParser.GetUrl("Horse"));
			Assert.Equal(1, AssetBundleXmlParser.GetVersion("TerrainDomestic"));

			Assert.True(ProductConfigXmlParser.IsShowBanner());
			Assert.Equal(30, ProductConfigXmlParser.GetBannerRate());
			Assert.False(ProductConfigXmlParser.IsShowInterstitial());
			Assert.Equal(0, ProductConfigXmlParser.GetInterstitialRate());
			Assert.Equal("GartaLin", ProductConfigXmlParser.GetLoadLevelNameByIndex(2));
			Assert.Equal("Bundles/Scene_GartaLin", ProductConfigXmlParser.GetLoadLevelUrl(2));
			Assert.Equal(1, ProductConfigXmlParser.GetLoadLevelVersion(2));
			Assert.Equal("Bundles/AssetBundleConfigurations", ProductConfigXmlParser.AssetBundleXmlUrl);
			Assert.Equal(1, ProductConfigXmlParser.AssetBundleXmlVersion);
		}
	}
}
