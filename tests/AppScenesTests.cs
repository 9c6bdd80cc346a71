using GartaLin;
using UnityEngine;
using Xunit;

namespace GartaLinTests
{
	/// <summary>Issue 15: SealifeApp, BeetlesApp, BirdsApp and CrittersApp started straight into their scene 2.</summary>
	public class AppScenesTests
	{
		const string Offset = "NGUI_ItemSelector/UIRoot/Anchor/Offset";
		const string DetailsBox = "UI Root/Anchor/Window/UIAnchor-Left/LeftPanel/DetailsBox(Clone)";
		const string Buttons = "UI Root/Anchor/Window/UIAnchor-Right/RightPanel/RightButtons(Clone)";
		const string Markers = "GartaLinSolution/Vuforia_FrameMarkers";
		const string Toggles = "UITopmost/ToolBox/Grid/";

		static void StartApp(string product, string mode)
		{
			MenuTests.StartMenu(frames: 200, product: product, mode: mode);
		}

		static GameObject Find(string path) { return ARTests.Find(path); }

		static bool[] ButtonsShown()
		{
			return new[] { Find(Buttons + "/ButtonEat").activeSelf, Find(Buttons + "/ButtonAttack").activeSelf, Find(Buttons + "/ButtonRoar").activeSelf };
		}

		/// <summary>Observe shows the found model on the observe layer's orbit; jigsaw cuts its picture.</summary>
		static void ObserveAndJigsaw(string animal, float centerY, float min, float max)
		{
			EngineHost.Click(Toggles + "ViewModeToggle");
			EngineHost.Run(10);
			Assert.Equal(animal, Find(Markers + "/ObserveLayer/Observation").transform.GetChild(0).name);
			OrbitCameraEx orbit = Find(Markers + "/ObserveLayer/Camera").GetComponent<OrbitCameraEx>();
			Assert.Equal(centerY, orbit.center.y);
			Assert.Equal(new[] { min, max }, new[] { orbit.minDistance, orbit.maxDistance });
			EngineHost.Click(Toggles + "ViewModeToggle");
			EngineHost.Click(Toggles + "JigsawModeToggle");
			EngineHost.Run(10);
			Assert.Equal(animal, Find(Markers + "/JigsawLayer/JigsawMainEx/Puzzle").GetComponent<JigsawPuzzleEx>().imageTexture.name);
		}

		[Fact]
		public void SealifeNormalHasItsFogStripDetailsYesAndAttackButtonsAndTheUnderwaterTerrain()
		{
			StartApp("SealifeApp", "Normal");
			Assert.Equal(2, Application.loadedLevel);
			Assert.True(RenderSettings.fog);
			Assert.Equal(new Color(0.35f, 0.6f, 0.62f), RenderSettings.fogColor);
			Assert.Equal(0.008f, RenderSettings.fogDensity);
			Assert.Equal("TerrainUnderWater", Find("Terrain").transform.GetChild(0).name);
			Assert.Equal("Texture_Sealife", Find(Offset + "/SceneItem0/UISprite").GetComponent<UISprite>().atlas.name);

			EngineHost.Click(Offset + "/SceneItem1");
			EngineHost.Run(10);
			Assert.Equal("Shark", Find(DetailsBox + "/Label").GetComponent<UILabel>().text);
			Assert.Equal("Size_Sealife", Find(DetailsBox + "/Size/Sprite").GetComponent<UISprite>().atlas.name);
			Assert.Equal(new[] { false, true, false }, ButtonsShown());
			EngineHost.Click(Offset + "/SceneItem0");
			Assert.Equal(new[] { true, false, false }, ButtonsShown());
			EngineHost.Click(Buttons + "/ButtonEat");
			Assert.Equal("yes", Find("PlayerSetup/Player/Dolphin/Dolphin").GetComponent<Animation>().PlayingClip);
		}

		[Fact]
		public void SealifeMarkersLoadTheSeaAnimalRemakeTheButtonsAndObserveAndJigsawIt()
		{
			StartApp("SealifeApp", "ARMarkerMode");
			EngineHost.Found("FrameMarker601");
			EngineHost.Run(10);
			Assert.Equal(0.1f, Find(Markers + "/FrameMarker601/Shark").transform.localScale.x);
			RightButtonsHandler first = Find(Buttons).GetComponent<RightButtonsHandler>();
			Assert.Equal(new[] { false, true, false }, ButtonsShown());
			EngineHost.Found("FrameMarker600");
			EngineHost.Run(10);
			Assert.True(first == null);
			Assert.Equal(new[] { true, false, false }, ButtonsShown());
			ObserveAndJigsaw("Dolphin", 10000.7f, -30, -10);
		}

		[Fact]
		public void BeetlesFogAndMarkersLoadTheBeetleToObserveAndJigsaw()
		{
			StartApp("BeetlesApp", "Normal");
			Assert.True(RenderSettings.fog);
			Assert.Equal(0.002f, RenderSettings.fogDensity);
			// With no item strip there is no animal to move when view mode ends.
			EngineHost.Click(Toggles + "ViewModeToggle");
			EngineHost.Click(Toggles + "ViewModeToggle");
			Assert.DoesNotContain(EngineHost.Log, l => l.StartsWith("Exception:"));
			Assert.False(GartaLinUtilities.CNControlCameraObj.activeSelf);

			StartApp("BeetlesApp", "ARMarkerMode");
			Assert.False(RenderSettings.fog);
			EngineHost.Found("FrameMarker701");
			EngineHost.Run(10);
			Assert.True(Find(Markers + "/FrameMarker701/Rhinoceros/Blob Shadow Projector").GetComponent<Projector>().enabled);
			ObserveAndJigsaw("Rhinoceros", 10000.2f, -15, -5);
		}

		[Fact]
		public void ABeetlesWingStrokeFliesForThreeSecondsThenIdles()
		{
			StartApp("BeetlesApp", "ARMarkerMode");
			EngineHost.Found("FrameMarker700");
			EngineHost.Run(10);
			GameObject stag = Find(Markers + "/FrameMarker700/Stag/Stag");
			stag.GetComponent<ObjectStatusHandler>().Status = ObjectStatusHandler.ObjectStatus.WingStroke;
			EngineHost.Run(1);
			Assert.Equal("fly", stag.GetComponent<Animation>().PlayingClip);
			EngineHost.Run((int)(2.8f / Time.deltaTime));
			Assert.Equal("fly", stag.GetComponent<Animation>().PlayingClip);
			EngineHost.Run((int)(1.5f / Time.deltaTime));
			Assert.Equal("idle_01", stag.GetComponent<Animation>().PlayingClip);
		}

		[Fact]
		public void BirdsFogAndAFoundMarkerPutsTheBirdOnItAsThePlayer()
		{
			StartApp("BirdsApp", "Normal");
			Assert.True(RenderSettings.fog);
			Assert.Equal(0.002f, RenderSettings.fogDensity);

			StartApp("BirdsApp", "ARMarkerMode");
			Assert.Equal(Find(Markers), GartaLinUtilities.Vuforia_Root);
			EngineHost.Found("FrameMarker401");
			EngineHost.Run(10);
			GameObject owl = Find(Markers + "/FrameMarker401/Owl");
			Assert.Equal(owl.transform, GartaLinUtilities.PlayerObj.GetComponent<PlayerHandler>().PlayerTransform);
		}

		[Fact]
		public void CrittersNormalHasItsStripDetailsEatAttackRoarButtonsAndTheLandTerrain()
		{
			StartApp("CrittersApp", "Normal");
			Assert.Equal("TerrainLand", Find("Terrain").transform.GetChild(0).name);
			Assert.Equal("Texture_Critters", Find(Offset + "/SceneItem0/UISprite").GetComponent<UISprite>().atlas.name);
			EngineHost.Click(Offset + "/SceneItem0");
			EngineHost.Run(10);
			Assert.Equal("Frog", Find(DetailsBox + "/Label").GetComponent<UILabel>().text);
			Assert.Equal("Size_Critters", Find(DetailsBox + "/Size/Sprite").GetComponent<UISprite>().atlas.name);
			Assert.Equal(new[] { true, false, true }, ButtonsShown());
			EngineHost.Click(Offset + "/SceneItem2");
			Assert.Equal(new[] { true, true, false }, ButtonsShown());
		}

		[Fact]
		public void CrittersMarkersLoadTheCritterToObserveAndJigsaw()
		{
			StartApp("CrittersApp", "ARMarkerMode");
			EngineHost.Found("FrameMarker502");
			EngineHost.Run(10);
			Assert.True(Find(Markers + "/FrameMarker502/Lizard").activeSelf);
			Assert.Equal(new[] { true, true, false }, ButtonsShown());
			ObserveAndJigsaw("Lizard", 10000.2f, -15, -5);
		}
	}
}
