/*
 * Checks PictureBook's menu, from start-up through the mode carousel and category list to scene 2
 * (build index 2). ParsedCategories reads the PictureBookXmlParser components on the data object
 * and strips "XmlParser" from each type name, so BirdsXmlParser becomes "Birds". The tests use it
 * to check which category parsers were added and in what order: Normal mode adds only the clicked
 * category, and both AR modes add all ten. Further tests cover the back key's steps and a
 * category's bundle download under the update dialog.
 */
using System.IO;
using System.Linq;
using GartaLin;
using PictureBook;
using UnityEngine;
using Xunit;

namespace GartaLinTests
{
	/// <summary>Issue 12: PictureBook's menu, from start-up to scene 2, the back key and the category download.</summary>
	public class PictureBookMenuTests
	{
		const string Categories = "UICamera/AnimalSelection";

		static void Start()
		{
			MenuTests.StartMenu(product: "PictureBook", frames: 300);
		}

		static bool Active(string path) { return EngineHost.Find(path).activeSelf; }

		/// <summary>The category parsers on the data object, in the order the menu added them.</summary>
		static string[] ParsedCategories()
		{
			// The Replace only shortens the type name, so a parser whose name lacks "XmlParser"
			// would be listed under its full type name.
			return GlobalObjectUtilities.DataObject.GetComponents<PictureBookXmlParser>().Select(p => p.GetType().Name.Replace("XmlParser", "")).ToArray();
		}

		[Fact]
		public void StartUpUnderThePictureBookProductShowsTheModeCarousel()
		{
			Start();
			// Start-up must finish the main menu's post-awake step, log no unhandled-product
			// error, stay in InitMode and already have the Jigsaw bundle cached at version 1.
			Assert.True(EngineHost.Find("MainMenu").GetComponent<MainMenuHandlerEx>().PostAwakeDone);
			Assert.DoesNotContain(EngineHost.Log, l => l.StartsWith("Error: Unhandled GartaLinConfig.Product"));
			Assert.Equal(GartaLinConfig.AppRunMode.InitMode, GartaLinConfig.appRunMode);
			Assert.True(Active("AppSelection/GUI"));
			Assert.False(Active(Categories));
			Assert.Equal("Picture Book", EngineHost.Find("UICamera/UIAnchor-Top/Title").GetComponent<UILabel>().text);
			Assert.True(Caching.IsVersionCached("Bundles/Jigsaw", 1));
		}

		[Fact]
		public void NormalModeShowsTheCategoriesAndACategoryParsesOnlyItsDataThenLoadsSceneTwo()
		{
			Start();
			EngineHost.Tap("ep_1_button");
			EngineHost.Run(30);
			Assert.Equal(GartaLinConfig.AppRunMode.Normal, GartaLinConfig.appRunMode);
			Assert.False(Active("AppSelection/GUI"));
			Assert.True(Active(Categories));

			// Clicking Birds sets the category, adds only the Birds parser with its three entries,
			// resolves Owl's motion to Fly and loads scene 2.
			EngineHost.Click(Categories + "/Birds");
			EngineHost.Run(100);
			Assert.Equal(PictureBookConfig._Category.Birds, PictureBookConfig.Category);
			Assert.Equal(new[] { "Birds" }, ParsedCategories());
			Assert.Equal(new[] { "Eagle", "Owl", "Parrot" }, BirdsApp.BirdsXmlParser.Instance.DataList.Select(d => d.Name));
			Assert.Equal(PictureBookXmlParser.XmlData.Motion.Fly, PictureBookXmlParser.GetMotion("Owl"));
			Assert.Equal(2, Application.loadedLevel);
		}

		[Theory]
		[InlineData("ep_2_button", GartaLinConfig.AppRunMode.ARMarkerMode)]
		[InlineData("ep_3_button", GartaLinConfig.AppRunMode.ARImageMode)]
		public void TheARModesParseEveryCategoryInTheFixedOrderThenLoadSceneTwo(string button, GartaLinConfig.AppRunMode mode)
		{
			Start();
			EngineHost.Tap(button);
			EngineHost.Run(300);
			Assert.Equal(mode, GartaLinConfig.appRunMode);
			Assert.Equal(PictureBookConfig._Category.All, PictureBookConfig.Category);
			// This is the fixed order the AR modes add the parsers in. GetCategory then resolves
			// "Snail" to Critters across all of them, and id 501 goes through GetName to reach
			// data with defense point 2.
			Assert.Equal(new[] { "Dinosaurs", "Safari", "Domestic", "Birds", "Wild", "Critters", "Insects", "Beetles", "Sealife", "SolarSystem" }, ParsedCategories());
			Assert.True(SolarSystem.SolarSystemXmlParser.Instance.ParsingDone);
			Assert.Equal(PictureBookConfig._Category.Critters, PictureBookXmlParser.GetCategory("Snail"));
			Assert.Equal(2, CrittersApp.CrittersXmlParser.GetData(CrittersApp.CrittersXmlParser.GetName(501)).Features.defensePoint);

			// Only image mode parses the image-target data and writes both trademark files to
			// persistent storage.
			bool image = mode == GartaLinConfig.AppRunMode.ARImageMode;
			Assert.Equal(image, ImageTargetXmlParser.Instance != null && ImageTargetXmlParser.Instance.ParsingDone);
			Assert.Equal(image, File.Exists(Path.Combine(Application.persistentDataPath, "GartaLin_trademark.xml")));
			Assert.Equal(image, File.Exists(Path.Combine(Application.persistentDataPath, "GartaLin_trademark.dat")));
			Assert.Equal(2, Application.loadedLevel);
		}

		[Fact]
		public void ACategoryIdOutsideZeroToNineLogsItsErrorAndTheMenuGoesOn()
		{
			Start();
			EngineHost.Tap("ep_1_button");
			EngineHost.Run(30);
			// The category is reset to None first, so the check below proves the bad id left it
			// untouched.
			PictureBookConfig.Category = PictureBookConfig._Category.None;
			EngineHost.Find(Categories + "/Beetles").GetComponent<UIButtonMessageEx>().Identifier = 10;

			EngineHost.Click(Categories + "/Beetles");
			EngineHost.Run(100);
			// Id 10 is only logged as an error. No parser is added, yet scene 2 still loads.
			Assert.Contains("Error: Unhandled id:10", EngineHost.Log);
			Assert.Equal(PictureBookConfig._Category.None, PictureBookConfig.Category);
			Assert.Empty(ParsedCategories());
			Assert.Equal(2, Application.loadedLevel);
		}

		[Fact]
		public void TheBackKeyLeavesTheCategoriesThenOpensTheExitDialogAndGoesBackFromSceneTwo()
		{
			Start();
			EngineHost.Tap("ep_1_button");
			EngineHost.Run(30);
			// The first Escape goes back from the categories to the carousel and InitMode without
			// opening the exit dialog. The second Escape opens it.
			EngineHost.Key(KeyCode.Escape);
			EngineHost.Run(5);
			Assert.True(Active("AppSelection/GUI"));
			Assert.False(Active(Categories));
			Assert.Equal(GartaLinConfig.AppRunMode.InitMode, GartaLinConfig.appRunMode);
			Assert.False(GlobalObjectUtilities.ExitDlgObj.activeSelf);

			EngineHost.Key(KeyCode.Escape);
			EngineHost.Run(5);
			Assert.True(GlobalObjectUtilities.ExitDlgObj.activeSelf);

			// The dialog is closed by hand before the carousel is tapped again.
			GlobalObjectUtilities.ExitDlgObj.SetActive(false);
			EngineHost.Tap("ep_2_button");
			EngineHost.Run(300);
			Assert.Equal(2, Application.loadedLevel);
			// In scene 2, Escape returns to scene 1 and the main menu.
			EngineHost.Key(KeyCode.Escape);
			EngineHost.Run(5);
			Assert.Equal(1, Application.loadedLevel);
			Assert.NotNull(EngineHost.Find("MainMenu"));
		}

		[Fact]
		public void DownloadCategoryAssetBundleFetchesTheUncachedItemBundlesOneByOneUnderTheUpdateDialog()
		{
			Start();
			// The Domestic parser is added straight to the data object, and ten frames let it
			// parse before the download starts.
			GlobalObjectUtilities.DataObject.AddComponent<DomesticApp.DomesticXmlParser>();
			EngineHost.Run(10);
			System.Collections.Generic.List<string> loaded = new System.Collections.Generic.List<string>();
			AssetBundleManagerEx manager = (AssetBundleManagerEx)GlobalObjectUtilities.AssetBundleMngr;
			GameObject updateDlg = GlobalObjectUtilities.UpdateDlgObj;
			UILabel label = EngineHost.Find("UITopmost/UpdateDlg/Label").GetComponent<UILabel>();
			// The label starts disabled, so labelSeen can only turn true if the download enables
			// it.
			label.enabled = false;

			manager.StartCoroutine(manager.DownloadCategoryAssetBundle(PictureBookConfig._Category.Domestic, (error, bundle, id) => loaded.Add(bundle.name)));
			bool dialogSeen = false, lockedMeanwhile = true;
			bool labelSeen = false;
			// Polls one frame at a time, for up to 300 frames or until three bundles arrive.
			// dialogSeen ORs over the frames, and lockedMeanwhile ANDs, so it needs the topmost
			// camera off on every polled frame.
			for (int i = 0; i < 300 && loaded.Count < 3; i++)
			{
				EngineHost.Run(1);
				dialogSeen |= updateDlg.activeSelf;
				lockedMeanwhile &= !GlobalObjectUtilities.UITopmostCamera.enabled;
				labelSeen |= label.enabled;
			}
			// Two more frames let the dialog close and the camera come back on after the last
			// bundle.
			EngineHost.Run(2);
			Assert.True(dialogSeen);
			Assert.True(lockedMeanwhile);
			// Only uncached items are fetched, and one at a time, so the callback order is the
			// entries' order.
			Assert.Equal(new[] { "Dog", "Cat", "Horse" }, loaded);
			Assert.True(labelSeen);
			Assert.False(label.enabled);
			Assert.False(updateDlg.activeSelf);
			Assert.True(GlobalObjectUtilities.UITopmostCamera.enabled);
			Assert.True(Caching.IsVersionCached("Bundles/Horse", 1));
		}
	}
}
