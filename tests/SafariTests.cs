/*
 * Drives SafariApp end to end through the shared engine host. Each test starts the menu for the
 * SafariApp product, taps a mode button and runs frames until scene 2 is up. It then checks the
 * parsed data, the UI, the animation clips or the AR placement. Find goes through ARTests, so
 * every path is looked up the same way. Buttons and DetailsBox point at "(Clone)" objects, which
 * the tests reach only after an animal is picked or a target is found.
 */
using CNControl;
using GartaLin;
using SafariApp;
using UnityEngine;
using Xunit;

namespace GartaLinTests
{
	/// <summary>Issue 10: SafariApp from its menu, in Normal mode and in the AR modes.</summary>
	public class SafariTests
	{
		const string Offset = "NGUI_ItemSelector/UIRoot/Anchor/Offset";
		const string DetailsBox = "UI Root/Anchor/Window/UIAnchor-Left/LeftPanel/DetailsBox(Clone)";
		const string Buttons = "UI Root/Anchor/Window/UIAnchor-Right/RightPanel/RightButtons(Clone)";
		const string Markers = "GartaLinSolution/Vuforia_FrameMarkers";
		const string Toolbox = "UITopmost/ToolBox/Grid/";

		/// <summary>SafariApp's menu, then the mode's button, which loads scene 2.</summary>
		static void Start(string button)
		{
			// 300 frames let the menu settle before the tap, and the 400 frames after it cover the
			// load of scene 2 that every test expects to be finished.
			MenuTests.StartMenu(frames: 300, product: "SafariApp");
			EngineHost.Tap(button);
			EngineHost.Run(400);
		}

		static GameObject Find(string path) { return ARTests.Find(path); }

		static bool Shown(string button)
		{
			// Reads activeSelf, so a button counts as shown from its own flag even when a parent
			// is inactive.
			return Find(Buttons + "/" + button).activeSelf;
		}

		[Fact]
		public void AModeButtonParsesTheSafariDataAndInImageModeItsOwnImageTargets()
		{
			Start("ep_3_button");
			Assert.Equal(GartaLinConfig.AppRunMode.ARImageMode, GartaLinConfig.appRunMode);
			Assert.Equal(2, Application.loadedLevel);
			Assert.Equal(new[] { "Lion", "Elephant", "Zebra" }, SafariXmlParser.Instance.DataList.ConvertAll(d => d.Name));
			// GetName maps a numeric ID to an animal; 12 is also the frame marker that the
			// marker-mode test finds for the Zebra.
			Assert.Equal("Zebra", SafariXmlParser.GetName(12));
			Assert.Equal(0.8f, SafariXmlParser.GetData("Lion").AniSpeed.Roar);
			// In image mode the parser singleton must be the Ex subclass, which maps SafariTarget_
			// names to animals.
			Assert.IsType<ImageTargetXmlParserEx>(ImageTargetXmlParser.Instance);
			Assert.Equal("Elephant", ImageTargetXmlParser.GetTrackableName("SafariTarget_Elephant"));
		}

		[Fact]
		public void NormalModeHasFogTheStripTheDetailsTheStickTheButtonsByClipAndTheTerrain()
		{
			// Zeroing the density first makes the later 0.003 prove that the scene set it, not a
			// value left over from an earlier test.
			RenderSettings.fogDensity = 0;
			Start("ep_1_button");
			Assert.True(RenderSettings.fog);
			Assert.Equal(0.003f, RenderSettings.fogDensity);
			Assert.Equal("TerrainSafari", Find("Terrain").transform.GetChild(0).name);
			Assert.Equal("Texture_Safari", Find(Offset + "/SceneItem2/UISprite").GetComponent<UISprite>().atlas.name);

			// SceneItem2 is the Zebra tile, whose buttons show Eat only.
			EngineHost.Click(Offset + "/SceneItem2");
			EngineHost.Run(10);
			Assert.Equal("Zebra", Find(DetailsBox + "/Label").GetComponent<UILabel>().text);
			Assert.Equal("grade1", Find(DetailsBox + "/Power/Attack/Sprite").GetComponent<UISprite>().spriteName);
			Assert.Equal("Size_Safari", Find(DetailsBox + "/Size/Sprite").GetComponent<UISprite>().atlas.name);
			Assert.True(Shown("ButtonEat"));
			Assert.False(Shown("ButtonAttack"));
			Assert.False(Shown("ButtonRoar"));

			Animation zebra = Find("PlayerSetup/Player/Zebra/Zebra").GetComponent<Animation>();
			Controller3DEx controller = Find("PlayerSetup").GetComponent<Controller3DEx>();
			// Half stick gives walk at speed 9; full stick gives run_fast at 17.1, which is
			// compared to three decimals because it is a float.
			EngineHost.Stick(0.5f, 0);
			Assert.Equal("walk", zebra.PlayingClip);
			Assert.Equal(9f, controller.movementSpeed);
			EngineHost.Stick(1, 0);
			Assert.Equal("run_fast", zebra.PlayingClip);
			Assert.Equal(17.1f, controller.movementSpeed, 3);
			// Releasing the stick before the next click stops the player moving when the Lion is
			// picked.
			EngineHost.Stick(0, 0);

			// SceneItem0 is the Lion, which has all three action buttons.
			EngineHost.Click(Offset + "/SceneItem0");
			Assert.True(Shown("ButtonEat") && Shown("ButtonAttack") && Shown("ButtonRoar"));
		}

		[Fact]
		public void EachStatusPlaysItsClip()
		{
			Start("ep_1_button");
			EngineHost.Click(Offset + "/SceneItem0");
			GameObject lion = Find("PlayerSetup/Player/Lion/Lion");
			Animation animation = lion.GetComponent<Animation>();
			AudioSource audio = lion.GetComponent<AudioSource>();
			// Typed as the base ObjectStatusHandler so the test can set Status through the base
			// class's enum, bypassing the buttons.
			ObjectStatusHandler status = lion.GetComponent<SafariStatusHandler>();

			EngineHost.Click(Buttons + "/ButtonRoar");
			Assert.Equal("roar", animation.PlayingClip);
			Assert.Equal("Lion_roar", audio.clip.name);
			Assert.True(audio.isPlaying);
			// 100 frames are enough for the roar clip and its audio to end and for the model to
			// fall back to an idle clip.
			EngineHost.Run(100);
			Assert.False(audio.isPlaying);
			Assert.StartsWith("idle_0", animation.PlayingClip);

			EngineHost.Click(Buttons + "/ButtonAttack");
			Assert.Contains(animation.PlayingClip, new[] { "attack_01", "attack_02", "head_kick" });
			// Attack picks one of three clips, so the status is forced to Attack03 to check that
			// head_kick is the clip for it.
			status.Status = ObjectStatusHandler.ObjectStatus.Attack03;
			EngineHost.Run(1);
			Assert.Equal("head_kick", animation.PlayingClip);

			status.Status = ObjectStatusHandler.ObjectStatus.WalkBack;
			EngineHost.Run(100);
			Assert.Equal("walk_back", animation.PlayingClip);

			status.Status = ObjectStatusHandler.ObjectStatus.Injured;
			EngineHost.Run(1);
			Assert.Equal("injured", animation.PlayingClip);
			EngineHost.Run(60);
			Assert.StartsWith("idle_0", animation.PlayingClip);

			status.Status = ObjectStatusHandler.ObjectStatus.Death;
			EngineHost.Run(1);
			Assert.Equal("death", animation.PlayingClip);
			// After the death clip the model stays in sleep rather than returning to idle.
			EngineHost.Run(80);
			Assert.Equal("sleep", animation.PlayingClip);

			EngineHost.Click(Buttons + "/ButtonEat");
			Assert.Equal("idle_eat", animation.PlayingClip);
		}

		[Fact]
		public void AFoundTargetShowsItsAnimalWithShadowAndItsButtonsAndObserveAndJigsawShowIt()
		{
			Start("ep_3_button");
			// Found makes the engine host report the target as found; 10 frames let the animal be
			// placed and scaled under it.
			EngineHost.Found("SafariTarget_Lion");
			EngineHost.Run(10);
			GameObject lion = Find("GartaLinSolution/Vuforia_ImageTarget/SafariTarget_Lion/Lion");
			Assert.Equal(0.12f, lion.transform.localScale.x);
			Assert.True(lion.transform.FindChild("Blob Shadow Projector").GetComponent<Projector>().enabled);
			Assert.True(Shown("ButtonRoar"));
			// This AR mode leaves fog off, unlike Normal mode.
			Assert.False(RenderSettings.fog);

			// Restarting the menu within the same test switches to marker mode; FrameMarker12
			// matches ID 12, the Zebra.
			Start("ep_2_button");
			EngineHost.Found("FrameMarker12");
			EngineHost.Run(10);
			Projector shadow = Find(Markers + "/FrameMarker12/Zebra/Blob Shadow Projector").GetComponent<Projector>();
			Assert.True(shadow.enabled);
			Assert.Equal(30f, shadow.fieldOfView);
			Assert.True(Shown("ButtonEat"));
			Assert.False(Shown("ButtonRoar"));
			Assert.Equal("Zebra", GartaLinUtilities.PlayerObj.GetComponent<PlayerHandlerEx>().PlayerTransform.name);

			EngineHost.Click(Toolbox + "ViewModeToggle");
			EngineHost.Run(10);
			Assert.Equal("Zebra", Find(Markers + "/ObserveLayer/Observation").transform.GetChild(0).name);
			// Observe mode is turned off again before the jigsaw toggle, so only one mode is on at
			// a time.
			EngineHost.Click(Toolbox + "ViewModeToggle");
			EngineHost.Click(Toolbox + "JigsawModeToggle");
			EngineHost.Run(10);
			Assert.Equal("Zebra", Find(Markers + "/JigsawLayer/JigsawMainEx/Puzzle").GetComponent<JigsawPuzzleEx>().imageTexture.name);
		}
	}
}
