using System.Linq;
using GartaLin;
using SolarSystem;
using UnityEngine;
using Xunit;

namespace GartaLinTests
{
	/// <summary>Issue 11: SolarSystem, from its menu to the camera's journey between the planets.</summary>
	public class SolarSystemTests
	{
		const string Model = "PlayerSetup/Player/SolarSystem/SolarSystem";
		const string Offset = "NGUI_ItemSelector/UIRoot/Anchor/Offset";

		static void StartMode(string button, int frames = 400)
		{
			MenuTests.StartMenu(frames: 300, product: "SolarSystem");
			EngineHost.Tap(button);
			EngineHost.Run(frames);
		}

		static Camera MainCamera { get { return EngineHost.Find("GartaLinSolution/Main Camera").camera; } }

		static bool ShowsTrails { get { return (MainCamera.cullingMask & (1 << 9)) != 0; } }

		static float[] BaseRs()
		{
			return EngineHost.Find("PlayerSetup/Player").GetComponentsInChildren<PlanetRotationEx>(true).Select(r => r.BaseR).ToArray();
		}

		/// <summary>Runs until the main camera sits at the camera's place (the planet's camera rides its orbit).</summary>
		static void AssertArrivesAt(string camera)
		{
			Transform target = EngineHost.Find(Model + "/" + camera).transform;
			for (int i = 0; i < 3000 && Vector3.Distance(MainCamera.transform.position, target.position) > 0.01f; i++) EngineHost.Run(1);
			Assert.InRange(Vector3.Distance(MainCamera.transform.position, target.position), 0f, 0.01f);
		}

		[Fact]
		public void TheMenuParsesThePlanetsWithTheWholeSystemFirst()
		{
			StartMode("ep_1_button", 100);
			Assert.Equal(GartaLinConfig.AppRunMode.Normal, GartaLinConfig.appRunMode);
			Assert.Equal(2, Application.loadedLevel);
			Assert.Equal(new[] { "SolarSystem", "Mercury", "Earth", "Mars" }, SolarSystemXmlParser.Instance.DataList.Select(d => d.Name));
			Assert.Equal(SolarSystemXmlParser.PlanetarySystemFrameMarkerID, SolarSystemXmlParser.Instance.DataList[0].FrameMarkerID);
			Assert.Equal(365f, SolarSystemXmlParser.GetRevolution(1));
			Assert.Equal("Moon", SolarSystemXmlParser.GetSatellites("Earth").Single().Name);
			Assert.Equal(2f, SolarSystemXmlParser.GetAdjustRevolution("Mars"));
		}

		[Fact]
		public void NormalModeShowsTheTurningSystemWithItsTrailsFromTheSystemsCamera()
		{
			StartMode("ep_1_button");
			Assert.True(EngineHost.Find(Model + "/SolarSystem/SunOrbit/Sun").activeSelf);
			Assert.Equal(new[] { 2000f, 2000f, 2000f, 2000f }, BaseRs());
			Assert.True(ShowsTrails);
			Assert.Equal(40f, MainCamera.fieldOfView);
			Assert.False(EngineHost.Find("GartaLinSolution/CNControlCamera").activeSelf);
			Assert.Equal(new[] { "Mercury", "Earth", "Mars" }, Enumerable.Range(1, 3).Select(i => EngineHost.Find(Offset + "/SceneItem" + i + "/UILabel").GetComponent<UILabel>().text));

			// In 10 frames (0.2 s) a body turns 2000 / days * 0.2 degrees round its orbit and about its axis.
			string[] bodies = { "EarthOrbit", "EarthOrbit/Earth", "MarsOrbit", "EarthOrbit/MoonOrbit" };
			float[] before = bodies.Select(b => EngineHost.Find(Model + "/SolarSystem/" + b).transform.localEulerAngles.y).ToArray();
			EngineHost.Run(10);
			float[] turned = bodies.Select((b, i) => (EngineHost.Find(Model + "/SolarSystem/" + b).transform.localEulerAngles.y - before[i] + 360) % 360).ToArray();
			Assert.Equal(400f / 365, turned[0], 2);
			Assert.Equal(400f % 360, turned[1], 2);
			Assert.Equal(400f / 687 * 2, turned[2], 2);
			Assert.Equal(400f / 27, turned[3], 2);

			AssertArrivesAt("SolarSystemCamera");
		}

		[Fact]
		public void APlanetsTileFliesToThePlanetAndTheSystemsTileBack()
		{
			StartMode("ep_1_button");
			EngineHost.Click(Offset + "/SceneItem2");
			Assert.Equal(new[] { 20f, 20f, 20f, 20f }, BaseRs());
			Assert.False(ShowsTrails);
			AssertArrivesAt("SolarSystem/EarthOrbit/EarthCamera");
			Assert.Equal(1000f, MainCamera.farClipPlane, 0);

			EngineHost.Click(Offset + "/SceneItem0");
			Assert.Equal(new[] { 2000f, 2000f, 2000f, 2000f }, BaseRs());
			Assert.True(ShowsTrails);
			AssertArrivesAt("SolarSystemCamera");
			Assert.Equal(5000f, MainCamera.farClipPlane, 0);
		}

		[Theory]
		[InlineData("ep_2_button", GartaLinConfig.AppRunMode.ARMarkerMode)]
		[InlineData("ep_3_button", GartaLinConfig.AppRunMode.ARImageMode)]
		public void TheARModesLoadSceneTwoWithNoStripAndNoModel(string button, GartaLinConfig.AppRunMode mode)
		{
			StartMode(button);
			Assert.Equal(mode, GartaLinConfig.appRunMode);
			Assert.Equal(2, Application.loadedLevel);
			Assert.Null(EngineHost.Find("NGUI_ItemSelector"));
			Assert.Equal(0, EngineHost.Find("PlayerSetup/Player").transform.childCount);
		}
	}
}
