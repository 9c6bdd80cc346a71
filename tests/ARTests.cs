using System.IO;
using CNControl;
using GartaLin;
using UnityEngine;
using Xunit;

namespace GartaLinTests
{
	/// <summary>Issue 5: DomesticApp's scene 2 in the AR modes, entered from the menu with ep_2_button or ep_3_button.</summary>
	public class ARTests
	{
		const string Markers = "GartaLinSolution/Vuforia_FrameMarkers";
		const string Images = "GartaLinSolution/Vuforia_ImageTarget";
		const string Observation = Markers + "/ObserveLayer/Observation";
		const string JigsawMain = Markers + "/JigsawLayer/JigsawMainEx";
		const string Buttons = "UI Root/Anchor/Window/UIAnchor-Right/RightPanel/RightButtons(Clone)";
		const string ViewModeToggle = "UITopmost/ToolBox/Grid/ViewModeToggle";
		const string JigsawModeToggle = "UITopmost/ToolBox/Grid/JigsawModeToggle";

		/// <summary>The menu (statics of a fresh run), then the mode's button, which loads scene 2.</summary>
		static void StartAR(string button)
		{
			MenuTests.StartMenu(frames: 300);
			EngineHost.Tap(button);
			EngineHost.Run(400);
		}

		internal static GameObject Find(string path)
		{
			GameObject go = EngineHost.Find(path);
			Assert.True(go != null, "no object " + path);
			return go;
		}

		static void Found(string target)
		{
			EngineHost.Found(target);
			EngineHost.Run(10);
		}

		/// <summary>
		/// The found target's model is shown at its AR scale with its shadow, the action buttons are
		/// shown and the player is bound to the model.
		/// </summary>
		static GameObject AssertShown(string modelPath, float scale, float shadowFieldOfView)
		{
			GameObject model = Find(modelPath);
			Assert.True(model.activeInHierarchy);
			Assert.Equal(scale, model.transform.localScale.x);
			Projector shadow = model.transform.FindChild("Blob Shadow Projector").GetComponent<Projector>();
			Assert.True(shadow.enabled);
			Assert.Equal(shadowFieldOfView, shadow.fieldOfView);
			Assert.True(Find(Buttons).activeSelf);
			Assert.Equal(model.transform, PlayerTransform);
			return model;
		}

		static Transform PlayerTransform
		{
			get { return GartaLinUtilities.PlayerObj.GetComponent<PlayerHandler>().PlayerTransform; }
		}

		static GameObject TopFront
		{
			get { return GartaLinUtilities.Vuforia_Root.GetComponent<VuforiaSDKHandlerEx>().TopFrontTrackingObj; }
		}

		[Fact]
		public void AFoundMarkerShowsItsAnimalWithShadowButtonsAndPlayerTheNewestOnTopAndLostHidesThem()
		{
			StartAR("ep_2_button");
			Found("FrameMarker0");

			GameObject dog = AssertShown(Markers + "/FrameMarker0/Dog", 0.1f, 30f);
			Assert.True(GartaLinUtilities.CNControlCameraObj.activeSelf);
			Assert.True(GartaLinUtilities.PlayerSetupObj.GetComponent<Controller3DEx>().enabled);

			Found("FrameMarker1");
			GameObject cat = AssertShown(Markers + "/FrameMarker1/Cat", 0.08f, 25f);
			Assert.Equal("FrameMarker1", TopFront.name);

			EngineHost.Lost("FrameMarker1");
			EngineHost.Lost("FrameMarker0");
			EngineHost.Run(10);
			Assert.False(cat.activeSelf);
			Assert.False(dog.activeSelf);
			Assert.False(Find(Buttons).activeSelf);
			Assert.Null(TopFront);
		}

		[Fact]
		public void AFoundImageTargetShowsTheAnimalThatTheImageDataMapsItTo()
		{
			StartAR("ep_3_button");
			Found("DomesticTarget_Cat");

			GameObject cat = AssertShown(Images + "/DomesticTarget_Cat/Cat", 0.08f, 25f);

			EngineHost.Lost("DomesticTarget_Cat");
			EngineHost.Run(10);
			Assert.False(cat.activeSelf);
			Assert.False(Find(Buttons).activeSelf);
		}

		[Fact]
		public void TheViewToggleShowsTheTrackedAnimalAloneUnderTheObserveCameraAndOffReturnsToTheTrackedView()
		{
			StartAR("ep_2_button");
			Found("FrameMarker0");

			EngineHost.Click(ViewModeToggle);
			EngineHost.Run(10);
			Transform observation = Find(Observation).transform;
			Camera observeCamera = Find(Markers + "/ObserveLayer/Camera").camera;
			Assert.Equal(1, observation.childCount);
			Assert.Equal("Dog", observation.GetChild(0).name);
			Assert.Equal(8, observation.GetChild(0).gameObject.layer);
			Assert.True(observeCamera.enabled);
			OrbitCameraEx orbit = observeCamera.GetComponent<OrbitCameraEx>();
			Assert.Equal(30f, Vector3.Distance(observeCamera.transform.position, orbit.center), 2);
			Assert.False(Find(Buttons).activeSelf);

			EngineHost.Click(ViewModeToggle);
			EngineHost.Run(10);
			Assert.Equal(0, observation.childCount);
			Assert.False(observeCamera.enabled);
			Assert.Null(observeCamera.GetComponent<OrbitCameraEx>());
			Assert.True(Find(Markers + "/FrameMarker0/Dog").activeSelf);
			Assert.True(Find(Buttons).activeSelf);
		}

		[Fact]
		public void TheJigsawOfTheTrackedAnimalPlaysCorrectPerPieceThenApplauseAndGoesToItsObserveView()
		{
			StartAR("ep_2_button");
			Found("FrameMarker0");

			EngineHost.Click(JigsawModeToggle);
			EngineHost.Run(10);
			JigsawPuzzleEx puzzle = Find(JigsawMain + "/Puzzle").GetComponent<JigsawPuzzleEx>();
			AudioSource audio = puzzle.GetComponent<AudioSource>();
			Assert.Equal("Dog", puzzle.imageTexture.name);
			Assert.True(Find(JigsawMain + "/Camera").camera.enabled);

			int pieces = 0;
			foreach (GridContainer grid in Find(JigsawMain + "/Puzzle/piecesContainer").GetComponentsInChildren<GridContainer>())
			{
				pieces += grid.transform.childCount;
			}
			Assert.True(pieces > 1, "the Jigsaw bundle gives no pieces");

			EngineHost.Send(JigsawMain + "/Puzzle", "PlaceNextPiece", null);
			Assert.Equal("correct", audio.LastPlayed.name);
			for (int i = 1; i < pieces; i++)
			{
				EngineHost.Send(JigsawMain + "/Puzzle", "PlaceNextPiece", null);
			}
			Assert.Equal("applaud", audio.LastPlayed.name);
			Assert.Equal(pieces, Find(JigsawMain + "/Puzzle/puzzleContainer").transform.childCount);

			EngineHost.Run(60);
			Assert.False(GlobalObjectUtilities.JigsawMode);
			Assert.True(GlobalObjectUtilities.ObserveViewMode);
			Assert.False(Find(JigsawMain + "/Camera").camera.enabled);
			Assert.Equal("Dog", Find(Observation).transform.GetChild(0).name);
		}

		[Fact]
		public void TheCameraButtonTakesAScreenshot()
		{
			StartAR("ep_2_button");
			Found("FrameMarker0");
			Assert.True(Find(Buttons + "/ButtonCamera").activeSelf);

			EngineHost.Click(Buttons + "/ButtonCamera");
			EngineHost.Click(Buttons + "/ButtonCamera");
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "ScreenShot_1.png")));
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "ScreenShot_2.png")));
		}

		[Fact]
		public void ATrackerStartUpErrorShowsTheErrorDialogWithItsText()
		{
			StartAR("ep_2_button");
			Assert.False(GlobalObjectUtilities.ErrorDlgObj.activeSelf);

			EngineHost.Send(Markers + "/ARCamera", "HostInitError", "INIT_DEVICE_NOT_SUPPORTED");
			Assert.True(GlobalObjectUtilities.ErrorDlgObj.activeSelf);
			Assert.Equal("This device does not support AR.", GlobalObjectUtilities.ErrorDlgObj.transform.FindChild("Label").GetComponent<UILabel>().text);
		}
	}
}
