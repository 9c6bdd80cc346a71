/*
 * Drives WildApp from its menu. It checks the parsed data for the three wild animals, and the
 * Normal-mode strip, details, stick-driven clips and orbit camera. It also checks the action
 * buttons each model allows. Finally it checks AR placement on frame markers and image targets,
 * with the observe and jigsaw layers. StartWild starts the menu for the WildApp product, taps a
 * mode button and runs 400 frames for scene 2. ButtonsShown returns the flags for Eat, Attack and
 * Roar, in that order.
 */
using System.Collections.Generic;
using CNControl;
using GartaLin;
using PictureBook;
using UnityEngine;
using WildApp;
using Xunit;

namespace GartaLinTests
{
	/// <summary>Issue 9: WildApp from its menu, in Normal mode and in the AR modes.</summary>
	public class WildTests
	{
		const string Offset = "NGUI_ItemSelector/UIRoot/Anchor/Offset";
		const string DetailsBox = "UI Root/Anchor/Window/UIAnchor-Left/LeftPanel/DetailsBox(Clone)";
		const string Buttons = "UI Root/Anchor/Window/UIAnchor-Right/RightPanel/RightButtons(Clone)";
		const string Markers = "GartaLinSolution/Vuforia_FrameMarkers";
		const string Toggles = "UITopmost/ToolBox/Grid/";

		static void StartWild(string button)
		{
			MenuTests.StartMenu(frames: 300, product: "WildApp");
			EngineHost.Tap(button);
			EngineHost.Run(400);
		}

		static GameObject Find(string path) { return ARTests.Find(path); }

		static string Playing(string animal)
		{
			// Wild models nest an object named after the animal inside another of the same name,
			// so the name appears twice in the path.
			return Find("PlayerSetup/Player/" + animal + "/" + animal).GetComponent<Animation>().PlayingClip;
		}

		static bool[] ButtonsShown()
		{
			// activeSelf is read, so each flag reflects the button's own state.
			return new[] { Find(Buttons + "/ButtonEat").activeSelf, Find(Buttons + "/ButtonAttack").activeSelf, Find(Buttons + "/ButtonRoar").activeSelf };
		}

		[Fact]
		public void TheWildMenuParsesTheWildDataAndLoadsSceneTwo()
		{
			StartWild("ep_1_button");

			Assert.Equal(GartaLinConfig._Product.WildApp, GartaLinConfig.Product);
			Assert.Equal(GartaLinConfig.AppRunMode.Normal, GartaLinConfig.appRunMode);
			Assert.Equal(2, Application.loadedLevel);
			Assert.Equal(3, WildXmlParser.Instance.DataList.Count);
			// GetName maps 301 to Wolf; the marker test finds FrameMarker301 and expects the Wolf
			// on it.
			Assert.Equal("Wolf", WildXmlParser.GetName(301));
			WildXmlParser.AnimalData bear = WildXmlParser.GetData("Bear");
			Assert.Equal(3, bear.Features.attackPoint);
			Assert.Equal(0.8f, bear.AniSpeed.Walk);
			// PictureBookXmlParser also holds the wild animals, under the Wild category.
			Assert.Equal(PictureBookConfig._Category.Wild, PictureBookXmlParser.GetCategory("Deer"));
		}

		[Fact]
		public void NormalModeShowsTheStripAndDetailsWalksAndRunsOrbitsAndHasTheForest()
		{
			StartWild("ep_1_button");
			// The tiles follow the parsed order Bear, Wolf, Deer.
			Assert.Equal(new[] { "Bear", "Wolf", "Deer" }, System.Array.ConvertAll(new[] { 0, 1, 2 }, i => Find(Offset + "/SceneItem" + i + "/UILabel").GetComponent<UILabel>().text));
			Assert.Equal("Texture_Wild", Find(Offset + "/SceneItem0/UISprite").GetComponent<UISprite>().atlas.name);
			Assert.Equal("TerrainForest", Find("Terrain").transform.GetChild(0).name);

			// SceneItem2 is the Deer, whose details show attack grade2 and defense grade1.
			EngineHost.Click(Offset + "/SceneItem2");
			EngineHost.Run(10);
			Assert.Equal("Deer", Find(DetailsBox + "/Label").GetComponent<UILabel>().text);
			Assert.Equal("grade2", Find(DetailsBox + "/Power/Attack/Sprite").GetComponent<UISprite>().spriteName);
			Assert.Equal("grade1", Find(DetailsBox + "/Power/Defense/Sprite").GetComponent<UISprite>().spriteName);
			UISprite size = Find(DetailsBox + "/Size/Sprite").GetComponent<UISprite>();
			Assert.Equal("Deer", size.spriteName);
			Assert.Equal("Size_Wild", size.atlas.name);

			Controller3DEx controller = Find("PlayerSetup").GetComponent<Controller3DEx>();
			// The stick values and expected speeds match the Domestic and Safari tests: 9 for
			// walking and 17.1 for running.
			EngineHost.Stick(0.5f, 0);
			Assert.Equal("walk", Playing("Deer"));
			Assert.Equal(9f, controller.movementSpeed);
			EngineHost.Stick(1, 0);
			Assert.Equal("run_fast", Playing("Deer"));
			Assert.Equal(17.1f, controller.movementSpeed, 3);
			EngineHost.Stick(0, 0);

			// The strip hides itself after a pick, and input waits for its tween.
			EngineHost.Run(100);
			EngineHost.Click(Toggles + "ViewModeToggle");
			OrbitCameraEx orbit = Find("GartaLinSolution/Main Camera").GetComponent<OrbitCameraEx>();
			Assert.True(orbit.enabled);
			// The orbit centre's height here is 7.8, and the pinch limits are 25 and 70, compared
			// with 90 in the Domestic scene.
			Assert.Equal(7.8f, orbit.center.y);
			EngineHost.Pinch(-5000);
			EngineHost.Run(100);
			Assert.InRange(Vector3.Distance(orbit.center, orbit.transform.position), 24.9f, 25.1f);
			EngineHost.Pinch(5000);
			EngineHost.Run(100);
			Assert.InRange(Vector3.Distance(orbit.center, orbit.transform.position), 69.9f, 70.1f);
		}

		[Fact]
		public void TheActionButtonsFollowTheModelsClipsAndAttackPlaysOneOfThreeClips()
		{
			StartWild("ep_1_button");
			EngineHost.Click(Offset + "/SceneItem0");
			Assert.Equal(new[] { true, true, true }, ButtonsShown());
			EngineHost.Click(Offset + "/SceneItem1");
			// The Bear shows all three buttons, the Wolf has no Eat and the Deer has no Roar.
			Assert.Equal(new[] { false, true, true }, ButtonsShown());
			EngineHost.Click(Offset + "/SceneItem2");
			Assert.Equal(new[] { true, true, false }, ButtonsShown());

			HashSet<string> attacks = new HashSet<string>();
			// Twelve attacks, each followed by 80 frames to get back to idle, are expected to draw
			// all three of the Deer's attack clips.
			for (int i = 0; i < 12; i++)
			{
				EngineHost.Click(Buttons + "/ButtonAttack");
				attacks.Add(Playing("Deer"));
				EngineHost.Run(80);
				Assert.StartsWith("idle_0", Playing("Deer"));
			}
			Assert.Equal(new HashSet<string> { "attack_01", "attack_02", "butting_heads" }, attacks);
		}

		[Fact]
		public void AFoundMarkerOrImagePutsTheWildAnimalOnItAndObserveAndJigsawShowIt()
		{
			StartWild("ep_2_button");
			EngineHost.Found("FrameMarker301");
			EngineHost.Run(10);
			GameObject wolf = Find(Markers + "/FrameMarker301/Wolf");
			// Marker mode scales the animal to 0.1; the image mode below uses 0.12.
			Assert.Equal(0.1f, wolf.transform.localScale.x);
			Assert.Equal(30f, wolf.transform.FindChild("Blob Shadow Projector").GetComponent<Projector>().fieldOfView);
			Assert.Equal(new[] { false, true, true }, ButtonsShown());
			// The found model becomes the player's transform.
			Assert.Equal(wolf.transform, GartaLinUtilities.PlayerObj.GetComponent<PlayerHandler>().PlayerTransform);

			EngineHost.Click(Toggles + "ViewModeToggle");
			EngineHost.Run(10);
			Assert.Equal("Wolf", Find(Markers + "/ObserveLayer/Observation").transform.GetChild(0).name);
			// The observe layer has its own orbit camera, with a centre separate from the scene
			// camera's.
			Assert.Equal(10000.6f, Find(Markers + "/ObserveLayer/Camera").GetComponent<OrbitCameraEx>().center.y);
			EngineHost.Click(Toggles + "ViewModeToggle");
			// Observe mode is turned off before the jigsaw toggle.
			EngineHost.Click(Toggles + "JigsawModeToggle");
			EngineHost.Run(10);
			Assert.Equal("Wolf", Find(Markers + "/JigsawLayer/JigsawMainEx/Puzzle").GetComponent<JigsawPuzzleEx>().imageTexture.name);

			// Restarting from the menu switches to image-target mode within the same test.
			StartWild("ep_3_button");
			EngineHost.Found("WildTarget_Deer");
			EngineHost.Run(10);
			GameObject deer = Find("GartaLinSolution/Vuforia_ImageTarget/WildTarget_Deer/Deer");
			Assert.Equal(0.12f, deer.transform.localScale.x);
			Assert.True(deer.transform.FindChild("Blob Shadow Projector").GetComponent<Projector>().enabled);
			Assert.Equal(new[] { true, true, false }, ButtonsShown());
		}
	}
}
