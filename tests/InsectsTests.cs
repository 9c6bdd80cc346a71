using CNControl;
using GartaLin;
using InsectsApp;
using PictureBook;
using UnityEngine;
using Xunit;
using static GartaLinTests.ARTests;

namespace GartaLinTests
{
	/// <summary>Issue 8: InsectsApp, from its menu to each job of its scene 2 (DomesticApp's rules are not tested again).</summary>
	public class InsectsTests
	{
		const string Offset = "NGUI_ItemSelector/UIRoot/Anchor/Offset";
		const string Buttons = "UI Root/Anchor/Window/UIAnchor-Right/RightPanel/RightButtons(Clone)";
		const string ViewModeToggle = "UITopmost/ToolBox/Grid/ViewModeToggle";

		/// <summary>The InsectsApp menu, then the mode's button, which loads scene 2.</summary>
		static void StartScene(string button)
		{
			// The menu gets 300 frames rather than StartMenu's default 200, and scene 2 gets 400
			// more, before any test looks at the scene.
			MenuTests.StartMenu(frames: 300, product: "InsectsApp");
			EngineHost.Tap(button);
			EngineHost.Run(400);
		}

		/// <summary>The clip that the insect's animated child (named as the model) plays.</summary>
		static string Playing(string insect)
		{
			// The model's animated child sits under a node of the same name, so the path repeats
			// the name; "Ant" gives "PlayerSetup/Player/Ant/Ant".
			return Find("PlayerSetup/Player/" + insect + "/" + insect).GetComponent<Animation>().PlayingClip;
		}

		[Fact]
		public void ImageModeParsesTheInsectsAndTheBaseImageTargetListThenLoadsSceneTwo()
		{
			MenuTests.StartMenu(product: "InsectsApp");
			Assert.Equal("Insects", Find("UICamera/UIAnchor-Top/Title").GetComponent<UILabel>().text);
			EngineHost.Tap("ep_3_button");
			EngineHost.Run(100);

			Assert.Equal(GartaLinConfig.AppRunMode.ARImageMode, GartaLinConfig.appRunMode);
			Assert.Equal(3, InsectsXmlParser.Instance.DataList.Count);
			Assert.Equal(PictureBookXmlParser.XmlData.Motion.Fly, PictureBookXmlParser.GetMotion("DragonFly"));
			Assert.Equal(typeof(ImageTargetXmlParser), ImageTargetXmlParser.Instance.GetType());
			// The trackable name is the part the image-target entry maps to;
			// "InsectsTarget_Butterfly" answers "Butterfly".
			Assert.Equal("Butterfly", ImageTargetXmlParser.GetTrackableName("InsectsTarget_Butterfly"));
			Assert.Equal(2, Application.loadedLevel);
		}

		[Fact]
		public void NormalModeHasFogTheInsectStripAndTheCameraPoseAndViewModeTurnsTheOrbitOn()
		{
			StartScene("ep_1_button");
			Assert.True(RenderSettings.fog);
			Assert.Equal(0.002f, RenderSettings.fogDensity);
			// Labels are compared exactly, so case counts: the strip shows "Dragonfly", while the
			// parser and model name is "DragonFly".
			string[] names = { "Ant", "Butterfly", "Dragonfly" };
			for (int i = 0; i < names.Length; i++)
			{
				Transform tile = Find(Offset + "/SceneItem" + i).transform;
				Assert.Equal(names[i], tile.FindChild("UILabel").GetComponent<UILabel>().text);
				Assert.Equal("Texture_Insects", tile.FindChild("UISprite").GetComponent<UISprite>().atlas.name);
			}

			Camera cam = Find("GartaLinSolution/Main Camera").camera;
			Assert.Equal(new Vector3(0, 1.5f, -14), cam.transform.localPosition);
			Assert.Equal(15f, cam.fieldOfView);
			OrbitCameraEx orbit = cam.GetComponent<OrbitCameraEx>();
			// The orbit stays off in normal view; an insect must be picked before the view-mode
			// toggle turns it on.
			Assert.False(orbit.enabled);
			EngineHost.Click(Offset + "/SceneItem0");
			EngineHost.Click(ViewModeToggle);
			Assert.True(orbit.enabled);
			Assert.Equal(new Vector3(0, 0.24f, 0), orbit.center);
		}

		[Fact]
		public void TheWalkingInsectWalksAndRunsAtItsSpeedsByTheStick()
		{
			StartScene("ep_1_button");
			EngineHost.Click(Offset + "/SceneItem0");
			Controller3DEx controller = Find("PlayerSetup").GetComponent<Controller3DEx>();

			EngineHost.Stick(0.5f, 0);
			EngineHost.Run(10);
			Assert.Equal("walk", Playing("Ant"));
			// Half stick walks at 0.3.
			Assert.Equal(0.3f, controller.movementSpeed);
			EngineHost.Stick(1, 0);
			// No frame is run after the stick moves, so the clip has to change on the input
			// itself.
			Assert.Equal("run_fast", Playing("Ant"));
			// Compared to 3 decimals: 0.5704 passes, 0.5706 rounds to 0.571 and fails.
			Assert.Equal(0.57f, controller.movementSpeed, 3);
			EngineHost.Stick(0, 0);
			Assert.StartsWith("idle_0", Playing("Ant"));
		}

		[Fact]
		public void TheStickFliesAFlyingInsectUpToItsHeightAndReleasingItLandsIt()
		{
			StartScene("ep_1_button");
			EngineHost.Click(Offset + "/SceneItem1");
			Transform butterfly = Find("PlayerSetup/Player/Butterfly").transform;

			EngineHost.Stick(0.5f, 0);
			Assert.Equal("fly_start", Playing("Butterfly"));
			EngineHost.Stick(1, 0);
			EngineHost.Run(60);
			// Part way up after 60 frames, then held at 1.5 after 160.
			Assert.InRange(butterfly.localPosition.y, 0.5f, 0.7f);
			EngineHost.Run(100);
			Assert.InRange(butterfly.localPosition.y, 1.49f, 1.51f);
			Assert.StartsWith("fly_0", Playing("Butterfly"));

			EngineHost.Stick(0, 0);
			// One frame after release the take-off clip plays again, the landing clip follows
			// within 65 frames, and 60 more bring the insect to the ground.
			EngineHost.Run(1);
			Assert.Equal("fly_start", Playing("Butterfly"));
			EngineHost.Run(65);
			Assert.Equal("fly_end", Playing("Butterfly"));
			EngineHost.Run(60);
			// The range lets the landed insect end a little under 0, never above it.
			Assert.InRange(butterfly.localPosition.y, -0.02f, 0f);
			Assert.StartsWith("idle_0", Playing("Butterfly"));
		}

		[Fact]
		public void TheButtonsFollowTheModelsClipsNoRoarForTheDragonFlyAndRoarPlaysTheSound()
		{
			StartScene("ep_1_button");
			string[] insects = { "Ant", "Butterfly", "DragonFly" };
			// One row per insect, columns Eat, Attack, Roar: the Ant has all three, the Butterfly
			// no attack, the DragonFly only attack.
			bool[][] shown = { new[] { true, true, true }, new[] { true, false, true }, new[] { false, true, false } };
			for (int i = 0; i < insects.Length; i++)
			{
				EngineHost.Click(Offset + "/SceneItem" + i);
				Assert.Equal(shown[i], new[] { Find(Buttons + "/ButtonEat").activeSelf, Find(Buttons + "/ButtonAttack").activeSelf, Find(Buttons + "/ButtonRoar").activeSelf });
			}

			EngineHost.Click(Offset + "/SceneItem0");
			AudioSource audio = Find("PlayerSetup/Player/Ant/Ant").GetComponent<AudioSource>();
			EngineHost.Click(Buttons + "/ButtonRoar");
			Assert.True(audio.isPlaying);
			Assert.Equal("Ant_roar", audio.clip.name);
			// The roar clip ends within 50 frames.
			EngineHost.Run(50);
			Assert.False(audio.isPlaying);
		}

		[Theory]
		[InlineData("ep_2_button", "GartaLinSolution/Vuforia_FrameMarkers", "FrameMarker202", "DragonFly", 0.08f)]
		[InlineData("ep_3_button", "GartaLinSolution/Vuforia_ImageTarget", "InsectsTarget_Ant", "Ant", 0.05f)]
		public void AFoundTargetShowsItsInsectAtItsARScaleWithTheObserveViewAndTheJigsaw(string button, string root, string target, string insect, float scale)
		{
			StartScene(button);
			Assert.False(RenderSettings.fog);
			EngineHost.Found(target);
			EngineHost.Run(10);
			GameObject model = Find(root + "/" + target + "/" + insect);
			Assert.True(model.activeInHierarchy);
			// Each AR mode has its own scale: 0.08 on a frame marker, 0.05 on an image target.
			Assert.Equal(scale, model.transform.localScale.x);
			Assert.Equal(model.transform, GartaLinUtilities.PlayerObj.GetComponent<PlayerHandler>().PlayerTransform);

			EngineHost.Click(ViewModeToggle);
			EngineHost.Run(10);
			Assert.Equal(10000.2f, Find(root + "/ObserveLayer/Camera").GetComponent<OrbitCameraEx>().center.y);
			Assert.Equal(insect, Find(root + "/ObserveLayer/Observation").transform.GetChild(0).name);
			EngineHost.Click(ViewModeToggle);

			EngineHost.Click("UITopmost/ToolBox/Grid/JigsawModeToggle");
			EngineHost.Run(10);
			Assert.Equal(insect, Find(root + "/JigsawLayer/JigsawMainEx/Puzzle").GetComponent<JigsawPuzzleEx>().imageTexture.name);
		}

		[Fact]
		public void TheLandTerrainIsPlaced()
		{
			StartScene("ep_1_button");
			Assert.Equal("TerrainLand", Find("Terrain").transform.GetChild(0).name);
		}
	}
}
