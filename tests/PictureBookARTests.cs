/*
 * Drives PictureBook's scene 2 in the AR modes. StartAR opens the menu, taps a mode button and
 * runs 400 frames. Found reports the frame marker named by the path's first segment as tracked,
 * runs ten frames and looks the model up under the frame-marker root. The tests check that the
 * right-buttons handler and player handler change type to the namespace of the tracked entry's
 * category. They also check the player's scale and offset for that category, and that a lost
 * marker hides the model and the joystick camera. ButtonsHandler and Player are read fresh each
 * time because their component type changes from page to page.
 */
using CNControl;
using GartaLin;
using UnityEngine;
using Xunit;

namespace GartaLinTests
{
	/// <summary>Issue 14: PictureBook's scene 2 in the AR modes, every category's pages on one tracker.</summary>
	public class PictureBookARTests
	{
		const string Markers = "GartaLinSolution/Vuforia_FrameMarkers";
		const string Buttons = "UI Root/Anchor/Window/UIAnchor-Right/RightPanel/RightButtons(Clone)";
		const string Toggles = "UITopmost/ToolBox/Grid/";

		static void StartAR(string button)
		{
			MenuTests.StartMenu(product: "PictureBook", frames: 300);
			EngineHost.Tap(button);
			EngineHost.Run(400);
		}

		static GameObject Found(string path)
		{
			// The path must contain a slash: "FrameMarker0/Dog" gives "FrameMarker0". With no
			// slash, IndexOf returns -1 and Substring throws.
			EngineHost.Found(path.Substring(0, path.IndexOf('/')));
			EngineHost.Run(10);
			return ARTests.Find(Markers + "/" + path);
		}

		static RightButtonsHandler ButtonsHandler
		{
			get { return ARTests.Find(Buttons).GetComponent<RightButtonsHandler>(); }
		}

		static PlayerHandler Player
		{
			get { return GartaLinUtilities.PlayerObj.GetComponent<PlayerHandler>(); }
		}

		[Fact]
		public void ADomesticPageThenASealifePageEachGetTheirModelButtonsAndPlayerAndLostHidesIt()
		{
			StartAR("ep_2_button");
			// Category All has no terrain, and input is not left locked.
			Assert.True(GlobalObjectUtilities.UITopmostCamera.enabled);
			GameObject dog = Found("FrameMarker0/Dog");
			Assert.True(dog.activeSelf);
			// The dog itself is scaled to 0.1, while the player object that carries it is scaled
			// to 15.
			Assert.Equal(0.1f, dog.transform.localScale.x);
			Assert.True(dog.transform.FindChild("Blob Shadow Projector").GetComponent<Projector>().enabled);
			Assert.IsType<DomesticApp.RightButtonsHandlerEx>(ButtonsHandler);
			Assert.IsType<DomesticApp.PlayerHandlerEx>(Player);
			Assert.Equal(dog.transform, Player.PlayerTransform);
			Assert.Equal(new Vector3(15, 15, 15), GartaLinUtilities.PlayerObj.transform.localScale);
			// A half-right stick plays "walk". The stick is set back to zero before the marker is
			// lost, so it doesn't stay held.
			EngineHost.Stick(0.5f, 0);
			Assert.Equal("walk", dog.GetComponent<Animation>().PlayingClip);
			EngineHost.Stick(0, 0);
			// Losing the marker hides the model and turns the joystick camera off.
			EngineHost.Lost("FrameMarker0");
			EngineHost.Run(10);
			Assert.False(dog.activeSelf);
			Assert.False(GartaLinUtilities.CNControlCameraObj.activeSelf);

			// A Sealife page sets scale 5 and lifts the player by 3, and the joystick camera is
			// back on.
			GameObject dolphin = Found("FrameMarker600/Dolphin");
			Assert.True(dolphin.activeSelf);
			Assert.IsType<SealifeApp.RightButtonsHandlerEx>(ButtonsHandler);
			Assert.IsType<SealifeApp.PlayerHandlerEx>(Player);
			Assert.Equal(new Vector3(5, 5, 5), GartaLinUtilities.PlayerObj.transform.localScale);
			Assert.Equal(3f, GartaLinUtilities.PlayerObj.transform.localPosition.y);
			Assert.True(GartaLinUtilities.CNControlCameraObj.activeSelf);
			EngineHost.Stick(0.5f, 0);
			Assert.Equal("move", dolphin.transform.FindChild("Dolphin").GetComponent<Animation>().PlayingClip);
		}

		[Fact]
		public void AFoundImageTargetShowsTheModelOfTheEntryItsTrackableNames()
		{
			StartAR("ep_3_button");
			// An image target is found by its trackable name, and the model under it is the entry
			// of that name.
			EngineHost.Found("PictureBookTarget_Tyrannosaurus");
			EngineHost.Run(10);
			GameObject model = ARTests.Find("GartaLinSolution/Vuforia_ImageTarget/PictureBookTarget_Tyrannosaurus/Tyrannosaurus");
			Assert.True(model.activeSelf);
			Assert.IsType<Dinosaurs.RightButtonsHandlerEx>(ButtonsHandler);
			Assert.IsType<Dinosaurs.PlayerHandlerEx>(Player);
		}

		[Fact]
		public void APlanetsPageGetsTheSolarSystemButtonsAndNoJoystickInMarkerMode()
		{
			StartAR("ep_2_button");
			Found("FrameMarker800/Mercury");
			Assert.IsType<SolarSystem.RightButtonsHandlerEx>(ButtonsHandler);
			Assert.True(ARTests.Find(Buttons).activeSelf);
			// A planet has no eat, attack or roar clip.
			foreach (string button in new[] { "ButtonEat", "ButtonAttack", "ButtonRoar" }) Assert.False(ARTests.Find(Buttons + "/" + button).activeSelf);
			Assert.False(GartaLinUtilities.CNControlCameraObj.activeSelf);

			// The next page's animal can move again.
			EngineHost.Lost("FrameMarker800");
			Found("FrameMarker0/Dog");
			Assert.True(GartaLinUtilities.PlayerSetupObj.GetComponent<CharacterController>().enabled);
			Assert.True(GartaLinUtilities.PlayerSetupObj.GetComponent<PictureBook.PlayerSetupHandler>().enabled);
		}

		[Fact]
		public void ObserveAndJigsawShowTheTrackedPagesModel()
		{
			StartAR("ep_2_button");
			Found("FrameMarker600/Dolphin");

			// The first click moves the dolphin into the observation layer and hides the right
			// buttons. The second click leaves view mode before jigsaw mode is turned on.
			EngineHost.Click(Toggles + "ViewModeToggle");
			EngineHost.Run(10);
			Assert.Equal("Dolphin", ARTests.Find(Markers + "/ObserveLayer/Observation").transform.GetChild(0).name);
			Assert.False(ARTests.Find(Buttons).activeSelf);
			EngineHost.Click(Toggles + "ViewModeToggle");
			EngineHost.Run(10);

			EngineHost.Click(Toggles + "JigsawModeToggle");
			EngineHost.Run(10);
			// The puzzle's image texture carries the tracked model's name.
			Assert.Equal("Dolphin", ARTests.Find(Markers + "/JigsawLayer/JigsawMainEx/Puzzle").GetComponent<JigsawPuzzleEx>().imageTexture.name);
		}
	}
}
