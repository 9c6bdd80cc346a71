/*
 * Drives the MonsterBlaster product through the engine host, from the start menu to a won or lost
 * level, and checks the saved preferences, scene loads, game state and HUD that result. Music,
 * Game and Text look their object up by scene path on every read, so after a quit, restart or
 * level load they see the new objects, not the ones that were replaced. StartLevel opens the menu
 * under the product before loading a scene. Load runs five frames after each load. WinLevel
 * repeats the tap, drag and detonate steps that the bomb test checks one by one.
 */
using System.Linq;
using GartaLin;
using MonsterBlaster;
using UnityEngine;
using Xunit;

namespace GartaLinTests
{
	/// <summary>Issue 16: MonsterBlaster, from its first scene to a won level.</summary>
	public class MonsterBlasterTests
	{
		/// <summary>
		/// Found again on each read; a cached reference would still point at the object from before
		/// a restart.
		/// </summary>
		static AudioSource Music { get { return EngineHost.Find("GlobalGameManager/MusicPlayer").GetComponent<AudioSource>(); } }
		static GameManagerEx Game { get { return EngineHost.Find("GameManagerEx").GetComponent<GameManagerEx>(); } }
		static string Text(string path) { return EngineHost.Find(path).GetComponent<TextMesh>().text; }

		static void Load(string scene)
		{
			Application.LoadLevel(scene);
			// Five frames give the loaded scene time to set itself up before a test looks its
			// objects up.
			EngineHost.Run(5);
		}

		static void StartLevel(string scene = "Level01")
		{
			MenuTests.StartMenu(product: "MonsterBlaster");
			Load(scene);
		}

		/// <summary>Places a bomb on the two monsters, away from the good guy, and sets it off.</summary>
		static void WinLevel()
		{
			// The order is the one the bomb test checks: take a bomb, drag it into place, then set
			// it off. The 250 frames let the blast finish before the caller reads the result.
			EngineHost.Tap("_bomb");
			EngineHost.Drag(-525, -100);
			EngineHost.Tap("_tnt");
			EngineHost.Run(250);
		}

		[Fact]
		public void TheFirstRunWritesTheDefaultsAndPlaysTheMenuMusicALaterRunRestoresTheSavedSoundFlag()
		{
			MenuTests.StartMenu(product: "MonsterBlaster");
			// On a first run, sound is stored as enabled (1) and total game time as 0. The -1
			// default tells a stored 0 apart from a missing key.
			Assert.Equal(1, PlayerPrefs.GetInt(GlobalGameStateManager.Key_SoundEnabled));
			Assert.Equal(0f, PlayerPrefs.GetFloat(GlobalGameStateManager.Key_TotalGameTimePassed, -1));
			Assert.True(Music.isPlaying);
			Assert.Equal("menuMusic", Music.clip.name);

			// The flag is cleared straight on the component, and the quit is expected to write it
			// to the prefs as 0.
			EngineHost.Find("GlobalGameManager/MusicPlayer").GetComponent<MusicPlayer>().globalSoundPlayFlag = false;
			EngineHost.Quit();
			Assert.Equal(0, PlayerPrefs.GetInt(GlobalGameStateManager.Key_SoundEnabled));

			// Prefs are kept across the restart. The log line shows that the saved state was read
			// back, and the music stays silent.
			EngineHost.Start("MonsterBlaster");
			EngineHost.Run(20);
			Assert.Contains("Log: Continue old game...", EngineHost.Log);
			Assert.False(EngineHost.Find("GlobalGameManager/MusicPlayer").GetComponent<MusicPlayer>().globalSoundPlayFlag);
			Assert.False(Music.isPlaying);
		}

		[Fact]
		public void WorldsOpenByTheMedalsWonShowTheirMedalsAndATapLoadsTheEpisode()
		{
			MenuTests.StartMenu(product: "MonsterBlaster");
			// The labels count five levels per world. Levels 1 to 4 give world one "4/5", and
			// level 6 gives world two "1/5". That is enough to unlock world two but not world
			// three.
			foreach (int level in new[] { 1, 2, 3, 4, 6 }) GlobalGameManagerEx.SetMedalForLevel(level, true);
			Load("WorldSelection");

			Assert.False(EngineHost.Find("Worlds/ep_2_button/LockIcon").activeSelf);
			Assert.True(EngineHost.Find("Worlds/ep_3_button/LockIcon").activeSelf);
			Assert.Equal("4/5", Text("Worlds/ep_1_button/textLabel"));
			Assert.Equal("1/5", Text("Worlds/ep_2_button/textLabel"));

			EngineHost.Tap("ep_1_button");
			EngineHost.Run(30);
			Assert.Equal("Episode01", Application.loadedLevelName);
		}

		[Fact]
		public void ALevelOpensWhenTheOneBeforeHasAMedalAndItsTrophyShowsTheMedal()
		{
			MenuTests.StartMenu(product: "MonsterBlaster");
			GlobalGameManagerEx.SetMedalForLevel(1, true);
			Load("Episode01");
			Assert.Equal("medalOn", EngineHost.Find("LevelButtons/__button_1/Trophy").GetComponent<Renderer>().material.name);
			Assert.Equal("medalOff", EngineHost.Find("LevelButtons/__button_2/Trophy").GetComponent<Renderer>().material.name);

			// With a medal on level 1 only, level 3 stays shut and the scene is still Episode01.
			// Level 2 opens because the level before it has a medal.
			EngineHost.Tap("__button_3");
			EngineHost.Run(30);
			Assert.Equal("Episode01", Application.loadedLevelName);
			EngineHost.Tap("__button_2");
			EngineHost.Run(30);
			Assert.Equal("Level02", Application.loadedLevelName);
		}

		[Fact]
		public void ABombDraggedOntoTheMonstersAndSetOffWinsTheLevel()
		{
			StartLevel();
			EngineHost.Tap("_bomb");
			// One tap leaves the counter at "1". The run-out test below uses two bombs before the
			// game ends.
			Assert.Equal("1", Text("GameManagerEx/_bomb/count"));
			GameObject bomb = GameObject.Find("sceneBomb");
			EngineHost.Drag(-525, -100);
			// finalPlacement is read on the scene bomb found before the drag, so the drag itself
			// must set it.
			Assert.True(bomb.GetComponent<BombScript>().finalPlacement);
			EngineHost.Tap("_tnt");
			EngineHost.Run(250);

			Assert.True(GlobalGameManagerEx.GetMedalForLevel(1));
			Assert.True(EngineHost.Find("GameManagerEx/WinLevelPanel/medal").activeSelf);
			Assert.False(EngineHost.Find("GameManagerEx/HUD").activeSelf);
			// After the win the state stays Play while the HUD hides and the win panel shows the
			// medal.
			Assert.Equal(GameManager.GameState.Play, Game.gameState);
		}

		[Fact]
		public void RunningOutOfBombsEndsTheGameAndDimsTheBombButton()
		{
			StartLevel();
			// Each pass drags a bomb to (0, 300), away from the monsters, and sets it off with 20
			// frames to resolve. The second pass spends the last bomb.
			for (int i = 0; i < 2; i++)
			{
				EngineHost.Tap("_bomb");
				EngineHost.Drag(0, 300);
				EngineHost.Tap("_tnt");
				EngineHost.Run(20);
			}
			Assert.Contains("Log: You ran out of bomb. GAME OVER...", EngineHost.Log);
			Assert.Equal(GameManager.GameState.Over, Game.gameState);
			// Alpha 0.5 on the button's material is the dimmed look.
			Assert.Equal(0.5f, EngineHost.Find("GameManagerEx/_bomb").GetComponent<Renderer>().material.color.a);
			Assert.False(GlobalGameManagerEx.GetMedalForLevel(1));
		}

		[Fact]
		public void ABlastThatTakesTheGoodGuyEndsTheGame()
		{
			StartLevel();
			// With no drag, the bomb goes off where it was taken out and takes the good guy; five
			// frames are enough.
			EngineHost.Tap("_bomb");
			EngineHost.Tap("_tnt");
			EngineHost.Run(5);
			Assert.Null(GameObject.Find("GoodGuy"));
			Assert.Equal(GameManager.GameState.Over, Game.gameState);
			Assert.False(EngineHost.Find("GameManagerEx/WinLevelPanel").activeSelf);
		}

		[Fact]
		public void AnNpcTapPlaysItsEffectAndKeyPPausesAndResumes()
		{
			StartLevel();
			// The tap removes the crow at once and leaves an explosion clone playing "explode".
			EngineHost.Tap("NPC-Crow");
			Assert.Null(GameObject.Find("NPC-Crow"));
			Assert.True(GameObject.Find("Explosion(Clone)").GetComponent<Animation>().IsPlaying("explode"));

			// P toggles: the first press pauses and sets timeScale to 0, and the second press
			// returns to Play.
			EngineHost.Key(KeyCode.P);
			Assert.Equal(GameManager.GameState.Paused, Game.gameState);
			Assert.Equal(0f, Time.timeScale);
			EngineHost.Key(KeyCode.P);
			Assert.Equal(GameManager.GameState.Play, Game.gameState);
		}

		[Fact]
		public void TheHudPausesFlipsTheSoundReplaysGoesToTheMenuAndShowsTheObjectives()
		{
			StartLevel();
			Assert.Equal("1", Text("GameManagerEx/HUDlevelObjectives/lnOut"));
			Assert.Equal("1", Text("GameManagerEx/HUDlevelObjectives/mdOut"));

			EngineHost.Tap("HUD");
			Assert.Equal(GameManager.GameState.Paused, Game.gameState);

			// The sound button writes 0 to the prefs at once, mutes the listener and swaps the
			// texture. The quit leaves that 0 in place.
			EngineHost.Tap("_sound");
			Assert.Equal(0, PlayerPrefs.GetInt(GlobalGameStateManager.Key_SoundEnabled));
			Assert.Equal(0f, AudioListener.volume);
			Assert.Equal("soundOff", EngineHost.Find("GameManagerEx/HUD/_sound").GetComponent<Renderer>().material.mainTexture.name);
			EngineHost.Quit();
			Assert.Equal(0, PlayerPrefs.GetInt(GlobalGameStateManager.Key_SoundEnabled));

			EngineHost.Start("MonsterBlaster");
			Load("Level01");
			// NotSame shows that replay builds a new game manager, not just a reset of the old
			// one.
			GameManagerEx before = Game;
			EngineHost.Tap("_replay");
			Assert.Equal("Level01", Application.loadedLevelName);
			Assert.NotSame(before, Game);
			EngineHost.Tap("_menu");
			Assert.Equal("WorldSelection", Application.loadedLevelName);
		}

		[Theory]
		[InlineData("nextLevelBtn", "Level02")]
		[InlineData("chooseLevelBtn", "Episode01")]
		[InlineData("reloadBtn", "Level01")]
		public void TheWinScreenLoadsTheNextLevelTheEpisodeOrTheSameLevel(string button, string scene)
		{
			StartLevel();
			WinLevel();
			GameManagerEx won = Game;
			EngineHost.Tap(button);
			EngineHost.Run(10);
			Assert.Equal(scene, Application.loadedLevelName);
			// Unity's == reports a destroyed object as null, so this checks that loading the next
			// scene destroyed the won level's manager.
			Assert.True(won == null);
		}

		[Fact]
		public void AReleaseBuildHidesTheBannerThenShowsItByTheProductsRate()
		{
			MenuTests.StartMenu(product: "MonsterBlaster");
			// Single throws unless exactly one config is named MonsterBlaster. The rate is changed
			// on that shared instance before the level loads.
			ProductConfigXmlParser.ProductConfigData config = ProductConfigXmlParser.Instance.DataList.Single(d => d.Name == "MonsterBlaster");
			config.Ads.BannerRate = 100;
			Load("Level01");
			Assert.Equal(new[] { "Log: Ads: would hide banner", "Log: Ads: would show banner" }, EngineHost.Log.Where(l => l.Contains("banner")));

			config.Ads.BannerRate = 0;
			// The log is cleared so the second check sees only the lines from the second load.
			EngineHost.Log.Clear();
			Load("Level01");
			Assert.Equal(new[] { "Log: Ads: would hide banner" }, EngineHost.Log.Where(l => l.Contains("banner")));
		}
	}
}
