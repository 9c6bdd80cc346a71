/*
 * Covers DomesticApp's scene 2 in Normal mode: the item strip, the player models and their
 * stick-driven clips, the details box, the action buttons, the orbiting observe camera and the
 * terrain. Every test starts from the menu through TapNormalMode, and most wait 400 frames through
 * StartScene2. The player test instead polls until the strip is up, so it can see the models
 * before any is picked. UI positions are checked against Shown, the tweens' start, and against
 * each tween's "to", the hidden place. The strip's selection event is static, so the test that
 * subscribes to it removes its handler in finally.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using CNControl;
using GartaLin;
using UnityEngine;
using Xunit;

namespace GartaLinTests
{
	/// <summary>Issue 4: DomesticApp's scene 2 in Normal mode, entered from the menu with ep_1_button.</summary>
	public class SceneTests
	{
		const string Offset = "NGUI_ItemSelector/UIRoot/Anchor/Offset";
		const string Window = "UI Root/Anchor/Window";
		const string LeftPanel = Window + "/UIAnchor-Left/LeftPanel";
		const string DetailsBox = LeftPanel + "/DetailsBox(Clone)";
		const string Buttons = Window + "/UIAnchor-Right/RightPanel/RightButtons(Clone)";
		const string ViewModeToggle = "UITopmost/ToolBox/Grid/ViewModeToggle";
		/// <summary>Where the strip and the left panel stand when shown (their tweens' "from").</summary>
		static readonly Vector3 Shown = Vector3.zero;

		/// <summary>The menu, then a tap on ep_1_button (Normal mode), which loads scene 2.</summary>
		static void TapNormalMode()
		{
			// No product argument is passed, so the menu's default product is used; the assertions
			// below expect the Domestic animals.
			MenuTests.StartMenu(frames: 300);
			EngineHost.Tap("ep_1_button");
		}

		static void StartScene2()
		{
			TapNormalMode();
			EngineHost.Run(400);
		}

		static GameObject Find(string path) { return ARTests.Find(path); }

		static string Playing(string animal)
		{
			// Domestic models sit directly under Player, so the path holds the animal's name once,
			// unlike the Wild and Safari paths.
			return Find("PlayerSetup/Player/" + animal).GetComponent<Animation>().PlayingClip;
		}

		[Fact]
		public void ItemStripSelectsAnAnimalAndHides()
		{
			StartScene2();
			Transform offset = Find(Offset).transform;
			string[] names = { "Dog", "Cat", "Horse" };
			// Three tiles, SceneItem0 to SceneItem2, in the order Dog, Cat, Horse; each tile's
			// label and sprite carry the animal's name.
			Assert.Equal(3, offset.childCount);
			for (int i = 0; i < names.Length; i++)
			{
				Transform tile = offset.FindChild("SceneItem" + i);
				Assert.Equal(names[i], tile.FindChild("UILabel").GetComponent<UILabel>().text);
				UISprite sprite = tile.FindChild("UISprite").GetComponent<UISprite>();
				Assert.Equal(names[i], sprite.spriteName);
				Assert.Equal("Texture_Domestic", sprite.atlas.name);
			}

			List<int> selected = new List<int>();
			// OnItemSelected is static, so the handler must be removed in finally; otherwise it
			// would keep adding to this list during later tests.
			ItemGenerator.ItemSelectedNotification h = id => selected.Add(id);
			ItemGenerator.OnItemSelected += h;
			try
			{
				EngineHost.Click(Offset + "/SceneItem1");
				Assert.Equal(new[] { 1 }, selected);
				Assert.Equal(1, Find("NGUI_ItemSelector").GetComponent<ItemGenerator>().CurrentItemID);
				// The strip stays shown for 20 frames after a pick, and by 50 frames both its
				// tween and the bottom panel's have reached their hidden "to".
				EngineHost.Run(20);
				Assert.Equal(Shown, offset.localPosition);
				EngineHost.Run(30);
				Assert.Equal(offset.GetComponent<TweenPosition>().to, offset.localPosition);
				Transform bgPanel = Find(Window + "/UIAnchor-Bottom/BgPanel").transform;
				Assert.Equal(bgPanel.GetComponent<TweenPosition>().to, bgPanel.localPosition);

				// A second click on the same tile while the strip is hidden raises no
				// notification, so the list stays [1].
				EngineHost.Click(Offset + "/SceneItem1");
				EngineHost.Run(50);
				Assert.Equal(new[] { 1 }, selected);

				// HideButton toggles: the first click brings the strip back to Shown, the second
				// hides it again.
				EngineHost.Click(Window + "/UIAnchor-Bottom/BgPanel/HideButton");
				EngineHost.Run(30);
				Assert.Equal(Shown, offset.localPosition);
				EngineHost.Click(Window + "/UIAnchor-Bottom/BgPanel/HideButton");
				EngineHost.Run(30);
				Assert.Equal(offset.GetComponent<TweenPosition>().to, offset.localPosition);
			}
			finally
			{
				ItemGenerator.OnItemSelected -= h;
			}
		}

		static bool StripShown()
		{
			GameObject viewCamera = EngineHost.Find("NGUI_ItemSelector/UIRoot/View Camera");
			GameObject offset = EngineHost.Find(Offset);
			// The camera is checked for null because the polling loop can call this before the
			// scene's objects exist.
			return viewCamera != null && viewCamera.camera.enabled && offset.transform.childCount > 0;
		}

		[Fact]
		public void PlayerShowsTheAnimalAndWalksRunsAndIdlesByTheStick()
		{
			TapNormalMode();
			// Every model is there (hidden) by the time the strip shows.
			for (int i = 0; i < 400 && !StripShown(); i++) EngineHost.Run(1);
			Assert.True(StripShown());
			Transform player = Find("PlayerSetup/Player").transform;
			Assert.Equal(3, player.childCount);
			// No model is active until a tile is picked.
			foreach (Transform model in player) Assert.False(model.gameObject.activeSelf);

			EngineHost.Click(Offset + "/SceneItem0");
			Assert.True(Find("PlayerSetup/Player/Dog").activeSelf);
			Assert.False(Find("PlayerSetup/Player/Cat").activeSelf);
			Assert.Equal("Dog", player.GetComponent<PlayerHandler>().PlayerTransform.name);

			Controller3DEx controller = Find("PlayerSetup").GetComponent<Controller3DEx>();
			// Half tilt to the right gives walk at speed 9; within 30 frames the model faces about
			// 90 degrees and PlayerSetup moves past x 2.
			EngineHost.Stick(0.5f, 0);
			EngineHost.Run(30);
			Assert.Equal("walk", Playing("Dog"));
			Assert.Equal(9f, controller.movementSpeed);
			Assert.InRange(Find("PlayerSetup/Player/Dog").transform.eulerAngles.y, 89f, 91f);
			Assert.True(Find("PlayerSetup").transform.position.x > 2);

			// Full downward tilt gives run_fast at 17.1 and turns the model to about 180 degrees.
			EngineHost.Stick(0, -1);
			EngineHost.Run(30);
			Assert.Equal("run_fast", Playing("Dog"));
			Assert.Equal(17.1f, controller.movementSpeed, 3);
			Assert.InRange(Find("PlayerSetup/Player/Dog").transform.eulerAngles.y, 179f, 181f);

			EngineHost.Stick(0, 0);
			// With the stick released, the clip falls back to one of the idle_0 variants and the
			// movement magnitude is zero.
			Assert.StartsWith("idle_0", Playing("Dog"));
			Assert.Equal(0f, controller.MovementMagnitude);
		}

		[Fact]
		public void DetailsBoxShowsTheAnimalHidesAndOpensWikipedia()
		{
			StartScene2();
			EngineHost.Click(Offset + "/SceneItem2");
			EngineHost.Run(10);
			Assert.True(Find(DetailsBox).activeSelf);
			Assert.Equal("Horse", Find(DetailsBox + "/Label").GetComponent<UILabel>().text);
			// Attack and defense points are shown as gradeN sprite names.
			Assert.Equal("grade2", Find(DetailsBox + "/Power/Attack/Sprite").GetComponent<UISprite>().spriteName);
			Assert.Equal("grade3", Find(DetailsBox + "/Power/Defense/Sprite").GetComponent<UISprite>().spriteName);
			UISprite size = Find(DetailsBox + "/Size/Sprite").GetComponent<UISprite>();
			Assert.Equal("Horse", size.spriteName);
			Assert.Equal("Size_Domestic", size.atlas.name);

			Transform panel = Find(LeftPanel).transform;
			Vector3 hidden = panel.GetComponent<TweenPosition>().to;
			// The left panel stays shown for 480 frames after a pick, and 30 frames later it has
			// tweened to its hidden "to".
			EngineHost.Run(480);
			Assert.Equal(Shown, panel.localPosition);
			EngineHost.Run(30);
			Assert.Equal(hidden, panel.localPosition);

			EngineHost.Click(DetailsBox + "/HideButton");
			EngineHost.Run(20);
			Assert.Equal(Shown, panel.localPosition);
			// Stick input also hides a shown panel, here within 20 frames.
			EngineHost.Stick(0.3f, 0);
			EngineHost.Run(20);
			Assert.Equal(hidden, panel.localPosition);
			EngineHost.Stick(0, 0);

			string[][] languages = { new[] { "Korean", "ko" }, new[] { "English", "en" }, new[] { "Chinese", "zh" } };
			foreach (string[] l in languages)
			{
				// Each pass sets the system language by its enum name and expects the matching
				// Wikipedia subdomain, with the page title taken from LanguageXmlParser; only the
				// last opened URL is checked.
				GartaLinConfig.mySystemLanauage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), l[0]);
				EngineHost.Click(DetailsBox + "/MoreButton");
				Assert.Equal("https://" + l[1] + ".wikipedia.org/wiki/" + LanguageXmlParser.GetWord("Horse"), EngineHost.OpenedUrls[EngineHost.OpenedUrls.Count - 1]);
			}
		}

		[Fact]
		public void ActionButtonsPlayTheirClipsThenIdle()
		{
			StartScene2();
			EngineHost.Click(Offset + "/SceneItem0");
			Assert.True(Find(Buttons).activeSelf);
			// The camera button is inactive in Normal mode.
			Assert.False(Find(Buttons + "/ButtonCamera").activeSelf);

			EngineHost.Click(Buttons + "/ButtonEat");
			Assert.Equal("idle_eat", Playing("Dog"));
			// 110 frames cover the eat clip before idle returns; attack needs 70 frames and roar
			// 80, by which time the roar's audio has also ended.
			EngineHost.Run(110);
			Assert.StartsWith("idle_0", Playing("Dog"));

			EngineHost.Click(Buttons + "/ButtonAttack");
			// Attack picks either clip, so either one is accepted.
			Assert.Contains(Playing("Dog"), new[] { "attack_01", "attack_02" });
			EngineHost.Run(70);
			Assert.StartsWith("idle_0", Playing("Dog"));

			AudioSource audio = Find("PlayerSetup/Player/Dog").GetComponent<AudioSource>();
			EngineHost.Click(Buttons + "/ButtonRoar");
			Assert.Equal("roar", Playing("Dog"));
			Assert.True(audio.isPlaying);
			Assert.Equal("Dog_roar", audio.clip.name);
			EngineHost.Run(80);
			Assert.StartsWith("idle_0", Playing("Dog"));
			Assert.False(audio.isPlaying);
		}

		[Fact]
		public void ViewModeOrbitsTheCameraWithinItsLimitsAndRestoresIt()
		{
			StartScene2();
			EngineHost.Click(Offset + "/SceneItem0");
			EngineHost.Run(100);
			Transform cam = Find("GartaLinSolution/Main Camera").transform;
			// The position taken after 100 frames is the one the camera must return to when
			// observe mode ends.
			Vector3 position = cam.position;
			OrbitCameraEx orbit = cam.GetComponent<OrbitCameraEx>();
			Light sun = Find("GartaLinSolution/HaloSun").light;
			Assert.False(orbit.enabled);

			// Turning observe mode on enables the orbit camera and the sun light and hides the
			// action buttons.
			EngineHost.Click(ViewModeToggle);
			Assert.True(GlobalObjectUtilities.ObserveViewMode);
			Assert.True(orbit.enabled);
			Assert.True(sun.enabled);
			Assert.False(Find(Buttons).activeSelf);

			EngineHost.Drag(40, 0);
			EngineHost.Rotate(10);
			EngineHost.Run(30);
			Assert.True(Vector3.Distance(position, cam.position) > 10);
			// A pinch far past either end shows the clamps: the camera ends 25 from the centre
			// when pinched in and 90 when pinched out.
			EngineHost.Pinch(-5000);
			EngineHost.Run(100);
			Assert.InRange(Vector3.Distance(orbit.center, cam.position), 24.9f, 25.1f);
			EngineHost.Pinch(5000);
			EngineHost.Run(100);
			Assert.InRange(Vector3.Distance(orbit.center, cam.position), 89.9f, 90.1f);

			// Turning observe mode off puts the camera back at exactly the position saved before.
			EngineHost.Click(ViewModeToggle);
			Assert.False(orbit.enabled);
			Assert.False(sun.enabled);
			Assert.Equal(position, cam.position);
			Assert.True(Find(Buttons).activeSelf);
		}

		[Fact]
		public void TerrainIsFetchedAndPlaced()
		{
			StartScene2();
			Transform terrain = Find("Terrain").transform;
			// The terrain is loaded as a single child under Terrain.
			Assert.Equal(1, terrain.childCount);
			Assert.Equal("TerrainDomestic", terrain.GetChild(0).name);
		}
	}
}
