/*
 * Checks PictureBook's scene 2 in Normal mode for the categories. StartScene opens the menu, picks
 * Normal mode, clicks the category's button and runs 300 frames. One theory lists each category's
 * fog, sun, sky, orbit limits, camera pose, terrain, strip atlas, player handler and scale. The
 * other tests check the item strip and details box, stick-driven animation and speed, flight, the
 * planet camera flight and the action buttons. The static import makes Find resolve to
 * ARTests.Find. Playing reads the clip on the model's inner child of the same name.
 */
using CNControl;
using GartaLin;
using PictureBook;
using UnityEngine;
using Xunit;
using static GartaLinTests.ARTests;

namespace GartaLinTests
{
	/// <summary>Issue 13: PictureBook's scene 2 in Normal mode, set up for each of the ten categories.</summary>
	public class PictureBookSceneTests
	{
		const string Offset = "NGUI_ItemSelector/UIRoot/Anchor/Offset";
		const string Buttons = "UI Root/Anchor/Window/UIAnchor-Right/RightPanel/RightButtons(Clone)";
		const string DetailsBox = "UI Root/Anchor/Window/UIAnchor-Left/LeftPanel/DetailsBox(Clone)";

		/// <summary>The menu, Normal mode, the category's button, then scene 2 for that category.</summary>
		static void StartScene(string category)
		{
			MenuTests.StartMenu(product: "PictureBook", frames: 300);
			EngineHost.Tap("ep_1_button");
			EngineHost.Run(30);
			EngineHost.Click("UICamera/AnimalSelection/" + category);
			EngineHost.Run(300);
		}

		/// <summary>The clip that the model's animated child (named as the model) plays.</summary>
		static string Playing(string model)
		{
			// The path is doubled because the animated child has the same name as the model, as in
			// "Eagle/Eagle".
			return Find("PlayerSetup/Player/" + model + "/" + model).GetComponent<Animation>().PlayingClip;
		}

		[Theory]
		[InlineData("Dinosaurs", 0.002f, true, "sunny2", 7.8f, -20, -70, 15, -100, 20, "TerrainIsland", "Texture_Dinosaurs", "Dinosaurs", 10)]
		[InlineData("Safari", 0.003f, true, "sunny2", 6.5f, -15, -60, 15, -100, 20, "TerrainSafari", "Texture_Safari", "SafariApp", 10)]
		[InlineData("Domestic", 0.002f, true, "sunny2", 7.8f, -25, -70, 15, -100, 20, "TerrainDomestic", "Texture_Domestic", "DomesticApp", 10)]
		[InlineData("Birds", 0.002f, true, "sunny2", 2.03f, -10, -25, 7.5f, -67.7f, 20, "TerrainIsland", "Texture_Birds", "BirdsApp", 5)]
		[InlineData("Wild", 0f, true, "sunny2", 5.6f, -25, -70, 15, -100, 20, "TerrainForest", "Texture_Wild", "WildApp", 10)]
		[InlineData("Sealife", 0.008f, false, "underwater", 4.82f, -8, -30, 8.76f, -50, 20, "TerrainUnderWater", "Texture_Sealife", "SealifeApp", 5)]
		[InlineData("Critters", 0f, true, "sunny2", 0.97f, -10, -20, 1.6f, -18.2f, 20, "TerrainLand", "Texture_Critters", "CrittersApp", 2)]
		[InlineData("Planets", 0f, true, "space", 0f, -3, -15, 0, 0, 0, null, "Texture_SolarSystem", "SolarSystem", 1)]
		[InlineData("Insects", 0f, true, "sunny2", 0.24f, -2, -10, 1.5f, -14, 15, "TerrainLand", "Texture_Insects", "InsectsApp", 1)]
		[InlineData("Beetles", 0f, true, "sunny2", 0.24f, -2, -10, 1.5f, -14, 15, "TerrainLand", "Texture_Beetles", "BeetlesApp", 1)]
		public void EachCategorySetsItsFogSunSkyOrbitPoseTerrainAtlasAndPlayer(string category, float fogDensity, bool sun,
			string sky, float centerY, float maxDistance, float minDistance, float camY, float camZ, float fov,
			string terrain, string atlas, string handlerNamespace, float scale)
		{
			StartScene(category);

			// A fog density of 0 in the table means fog is off. The density is only compared when
			// fog is on.
			Assert.Equal(fogDensity > 0, RenderSettings.fog);
			if (fogDensity > 0)
			{
				Assert.Equal(fogDensity, RenderSettings.fogDensity);
			}
			Assert.Equal(sun, Find("GartaLinSolution/Sun").activeSelf);

			GameObject cam = Find("GartaLinSolution/Main Camera");
			Assert.Equal(sky, cam.GetComponent<Skybox>().material.name);
			OrbitCameraEx orbit = cam.GetComponent<OrbitCameraEx>();
			// The orbit's center lies on the y axis, with the table's centerY as its height;
			// Planets uses 0 there.
			Assert.Equal(new Vector3(0, centerY, 0), orbit.center);
			Assert.Equal(maxDistance, orbit.maxDistance);
			Assert.Equal(minDistance, orbit.minDistance);
			if (category != "Planets")
			{
				// Planets has no pose of its own: its player flies the camera to the system's camera.
				Assert.Equal(new Vector3(0, camY, camZ), cam.transform.localPosition);
				Assert.Equal(fov, cam.camera.fieldOfView);
			}

			Transform ground = Find("Terrain").transform;
			// A terrain with no child maps to null, as in the Planets row.
			Assert.Equal(terrain, ground.childCount == 0 ? null : ground.GetChild(0).name);
			Assert.Equal(atlas, Find(Offset + "/SceneItem0/UISprite").GetComponent<UISprite>().atlas.name);

			GameObject player = Find("PlayerSetup/Player");
			// Comparing the full type name ties the handler to the category's namespace, for
			// example "SafariApp.PlayerHandlerEx".
			Assert.Equal(handlerNamespace + ".PlayerHandlerEx", player.GetComponent<PlayerHandler>().GetType().FullName);
			Assert.Equal(Vector3.one * scale, player.transform.localScale);
		}

		[Theory]
		[InlineData("Dinosaurs", 2, "Stegosaurus", "Size_Dinosaurs", 75)]
		[InlineData("Birds", 1, "Owl", "Size_Birds", 75)]
		[InlineData("Beetles", 0, "Stag", "Size_Beetles", 75)]
		[InlineData("Planets", 1, "Mercury", null, 30)]
		public void TheStripListsTheCategoryAndATileShowsItsDetails(string category, int tile, string name, string sizeAtlas, float boxY)
		{
			StartScene(category);
			Assert.Equal(name, Find(Offset + "/SceneItem" + tile + "/UILabel").GetComponent<UILabel>().text);

			EngineHost.Click(Offset + "/SceneItem" + tile);
			EngineHost.Run(60);
			GameObject box = Find(DetailsBox);
			Assert.True(box.activeSelf);
			Assert.Equal(name, box.transform.FindChild("Label").GetComponent<UILabel>().text);
			UIAtlas size = box.transform.FindChild("Size/Sprite").GetComponent<UISprite>().atlas;
			// Planets shows no size atlas, so a null atlas is compared as null.
			Assert.Equal(sizeAtlas, size == null ? null : size.name);
			// The details box sits at x 140, with y 75 for the animals and 30 for Planets.
			Assert.Equal(new Vector3(140, boxY, 0), box.transform.localPosition);
		}

		[Theory]
		[InlineData("Dinosaurs", "Tyrannosaurus", 9f)]
		[InlineData("Critters", "Frog", 1.8f)]
		[InlineData("Beetles", "Stag", 0.3f)]
		public void AWalkingCategoryWalksAndRunsByTheStickOnTheLandMotor(string category, string model, float speed)
		{
			StartScene(category);
			EngineHost.Click(Offset + "/SceneItem0");
			GameObject setup = Find("PlayerSetup");
			// A walking category's motor uses a gravity of 10, and its joystick camera is on.
			Assert.Equal(10f, setup.GetComponent<CharacterMoterEx>().movement.gravity);
			Assert.True(Find("GartaLinSolution/CNControlCamera").activeSelf);

			EngineHost.Stick(0.5f, 0);
			Assert.Equal("walk", Playing(model));
			// Full stick switches to "run_fast" at 1.9 times the walk speed, for example 9 becomes
			// 17.1 for Tyrannosaurus. The value is compared to three decimals.
			Assert.Equal(speed, setup.GetComponent<Controller3DEx>().movementSpeed);
			EngineHost.Stick(1, 0);
			Assert.Equal("run_fast", Playing(model));
			Assert.Equal(speed * 1.9f, setup.GetComponent<Controller3DEx>().movementSpeed, 3);
			EngineHost.Stick(0, 0);
			// Only the "idle_0" prefix is checked, so any idle clip with that prefix passes.
			Assert.StartsWith("idle_0", Playing(model));
		}

		[Fact]
		public void SealifeSwimsWithoutGravityAndItsEatButtonNods()
		{
			StartScene("Sealife");
			GameObject setup = Find("PlayerSetup");
			// Swimming turns off both gravity and the maximum fall speed, and the player is lifted
			// by 3 above the setup.
			Assert.Equal(0f, setup.GetComponent<CharacterMoterEx>().movement.gravity);
			Assert.Equal(0f, setup.GetComponent<CharacterMoterEx>().movement.maxFallSpeed);
			Assert.Equal(new Vector3(0, 3, 0), Find("PlayerSetup/Player").transform.localPosition);

			EngineHost.Click(Offset + "/SceneItem0");
			EngineHost.Stick(0.5f, 0);
			Assert.Equal("move", Playing("Dolphin"));
			EngineHost.Stick(1, 0);
			Assert.Equal("move_2", Playing("Dolphin"));
			EngineHost.Stick(0, 0);
			// Sealife's eat button plays "yes" rather than an eating clip.
			EngineHost.Click(Buttons + "/ButtonEat");
			Assert.Equal("yes", Playing("Dolphin"));
		}

		[Fact]
		public void ABirdTakesOffAndLandsByTheStick()
		{
			StartScene("Birds");
			EngineHost.Click(Offset + "/SceneItem0");
			Transform eagle = Find("PlayerSetup/Player/Eagle/Eagle").transform;

			// Half stick starts with "fly_start". After 60 frames the bird has climbed to at least
			// 2.5 and is playing "fly_02", and releasing the stick brings it back to height 0 or
			// below.
			EngineHost.Stick(0.5f, 0);
			Assert.Equal("fly_start", Playing("Eagle"));
			EngineHost.Run(60);
			Assert.True(eagle.localPosition.y >= 2.5f);
			Assert.Equal("fly_02", Playing("Eagle"));
			EngineHost.Stick(0, 0);
			EngineHost.Run(60);
			Assert.True(eagle.localPosition.y <= 0);
		}

		[Fact]
		public void APlanetsTileFliesTheCameraToItWithoutAJoystick()
		{
			StartScene("Planets");
			// Planets turns off the setup handler and the character controller, so nothing walks.
			Assert.False(Find("PlayerSetup").GetComponent<PictureBook.PlayerSetupHandler>().enabled);
			Assert.False(Find("PlayerSetup").GetComponent<CharacterController>().enabled);

			Transform cam = Find("GartaLinSolution/Main Camera").transform;
			Transform planetCamera = Find("PlayerSetup/Player/SolarSystem/SolarSystem/SolarSystem/MercuryOrbit/MercuryCamera").transform;
			// The distance to Mercury's camera is taken before the tap. Within 200 frames of the
			// tap it must fall below half of that.
			float before = Vector3.Distance(planetCamera.position, cam.position);
			EngineHost.Click(Offset + "/SceneItem1");
			EngineHost.Run(200);
			Assert.False(Find("GartaLinSolution/CNControlCamera").activeSelf);
			Assert.True(Vector3.Distance(planetCamera.position, cam.position) < before / 2);

			// The whole system's tile (id -100) is found by its id as the planets are.
			EngineHost.Click(Offset + "/SceneItem0");
			// An IdDictionary message in the log would mean the whole system's tile was not found.
			Assert.DoesNotContain(EngineHost.Log, l => l.Contains("IdDictionary"));
		}

		[Theory]
		[InlineData("Dinosaurs", 0, "Tyrannosaurus", false, true, true, "ButtonAttack", "attack_0")]
		[InlineData("Dinosaurs", 2, "Stegosaurus", true, false, false, "ButtonEat", "idle_eat")]
		[InlineData("Birds", 1, "Owl", false, false, true, "ButtonRoar", "roar")]
		[InlineData("Beetles", 0, "Stag", false, true, true, "ButtonAttack", "attack")]
		[InlineData("Sealife", 1, "Shark", false, true, false, "ButtonAttack", "attack")]
		[InlineData("Critters", 0, "Frog", true, false, true, "ButtonEat", "idle_eat")]
		public void TheButtonsFollowTheCategorysClipRuleAndPlayTheClip(string category, int tile, string model, bool eat, bool attack, bool roar, string button, string clip)
		{
			StartScene(category);
			EngineHost.Click(Offset + "/SceneItem" + tile);
			// Each row gives the expected eat, attack and roar visibility for that model. The
			// click is then checked with StartsWith, since clips can have suffixes such as
			// "attack_0".
			Assert.True(Find(Buttons).activeSelf);
			Assert.Equal(eat, Find(Buttons + "/ButtonEat").activeSelf);
			Assert.Equal(attack, Find(Buttons + "/ButtonAttack").activeSelf);
			Assert.Equal(roar, Find(Buttons + "/ButtonRoar").activeSelf);

			EngineHost.Click(Buttons + "/" + button);
			Assert.StartsWith(clip, Playing(model));
		}

		[Fact]
		public void PlanetsHideTheViewToggleAndTheirButtons()
		{
			StartScene("Planets");
			// The view-mode toggle is hidden as soon as the Planets scene opens, before any tile
			// is chosen.
			Assert.False(Find("UITopmost/ToolBox/Grid/ViewModeToggle").activeSelf);
			EngineHost.Click(Offset + "/SceneItem1");
			Assert.False(Find(Buttons + "/ButtonEat").activeSelf);
			Assert.False(Find(Buttons + "/ButtonAttack").activeSelf);
			Assert.False(Find(Buttons + "/ButtonRoar").activeSelf);
		}

		[Fact]
		public void ViewModeTurnsTheCategorysOrbitCameraOn()
		{
			StartScene("Sealife");
			EngineHost.Click(Offset + "/SceneItem0");
			EngineHost.Click("UITopmost/ToolBox/Grid/ViewModeToggle");
			// View mode turns the orbit camera on and the joystick camera off.
			Assert.True(Find("GartaLinSolution/Main Camera").GetComponent<OrbitCameraEx>().enabled);
			Assert.False(Find("GartaLinSolution/CNControlCamera").activeSelf);
		}
	}
}
