/*
 * Drives the game end to end through Engine. Each test starts a fresh run with Begin or Race,
 * steps frames, and feeds in clicks, keys, touches, axes, triggers and collisions. It then checks
 * the loaded scene, PlayerPrefs, the scripts' static fields, and the GUI and log lines Engine
 * records. Many checks depend on how many frames were stepped, because that count decides whether
 * countdowns, delays and coasting have finished. The scripts and Engine share static state across
 * tests, so tests must not run in parallel.
 */
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static Game;

/// <summary>One test for each job of JOBS.md, through the scenes as the example builds them.</summary>
public class JobTests
{
	[Fact]
	public void StartUpAndMusic()
	{
		// The volume pref is stored before Begin loads the first scene, so start-up reads 0.1
		// rather than whatever it would pick with nothing stored.
		Begin(null, () => PlayerPrefs.SetFloat("soundVolume", 0.1f));
		Assert.Equal("mainMenuScene", Scene);
		var music = Get<StartUpSoundController_Script>("StartUpSoundController");
		Assert.Equal(0.1f, music.bgMusic.volume);
		Assert.True(music.bgMusic.loop && music.bgMusic.isPlaying);
		Assert.Equal(0.5f, StartUpSoundController_Script.buttonSound.volume);
		// Both clip switches are called, so the last assert shows the menu clip comes back after
		// the gameplay clip.
		music.setGamePlayBGMusic();
		Assert.Equal("bgMusic_GamePlayClip", music.bgMusic.clip.name);
		music.setMenuBGMusic();
		Assert.Equal("bgMusic_MenuClip", music.bgMusic.clip.name);
	}

	[Fact]
	public void MainMenu()
	{
		Begin();
		// The click points are screen positions of the menu's buttons. A new Begin before each one
		// returns to the main menu.
		Click(250, 300);
		Assert.Equal("carGarageScene", Scene);
		Assert.True(Printed("audio: one-shot buttonSound_Clip volume 0.5"));
		Begin();
		Click(300, 600);
		Assert.Equal("settingsSoundMenu", Scene);
		Begin();
		Click(300, 450);
		Assert.Contains(Engine.Lines, l => l.StartsWith("url: https://play.google.com/store/apps/developer"));
		// A key is only seen during a frame, so one frame runs before Quit is checked.
		Engine.Key(KeyCode.Escape);
		Engine.Frame();
		Assert.True(Engine.Quit);
		// With the flag set, loading the menu counts as a return from a race. Exactly two
		// menu-music play lines at 0.025 must appear, and the flag must be cleared afterwards.
		MainMenuController_Script.isFromGamePlay = true;
		Engine.LoadScene("mainMenuScene");
		Frames(2);
		Assert.Equal(2, Engine.Lines.Count(l => l == "audio: play bgMusic_MenuClip volume 0.025"));
		Assert.False(MainMenuController_Script.isFromGamePlay);
	}

	[Fact]
	public void SoundSettings()
	{
		// Only the FX width is stored. The sound bar reads 30 with nothing stored, and the FX bar
		// reads the stored 120.
		Begin("settingsSoundMenu", () => PlayerPrefs.SetInt("progressBarWidth_FX", 120));
		Frames(1);
		var settings = Get<settingSoundVolumeController_Script>("SettingsController");
		Assert.Equal((30, 120), (settings.progressBarWidth_Sound, settings.progressBarWidth_FX));
		// A sound step adds 30 (30 to 60) and stores volume 0.05. The FX step at 470,340 takes 120
		// down to 90 and sets the button sound to 0.45.
		Click(820, 230);
		Assert.Equal(60, PlayerPrefs.GetInt("progressBarWidth_Sound"));
		Assert.Equal(0.05f, PlayerPrefs.GetFloat("soundVolume"), 4);
		Click(470, 340);
		Assert.Equal(90, PlayerPrefs.GetInt("progressBarWidth_FX"));
		Assert.Equal(0.45f, StartUpSoundController_Script.buttonSound.volume, 4);
		Frames(1);
		// After a frame, the FX bar is drawn 90 wide at the same spot.
		Assert.True(Drawn("DrawTexture progressBarTexture \"\" 500,335 90x27"));
		Click(200, 600);
		Assert.Equal("mainMenuScene", Scene);
	}

	[Fact]
	public void Garage()
	{
		Begin("carGarageScene");
		// Thirty frames are enough for car 1 to be shown and driving forward toward its target.
		Frames(30);
		GameObject first = Obj("GarageCar1");
		Assert.True(first.activeInHierarchy && first.rigidbody.velocity.z > 0 && first.transform.position.z > -25);
		// The next-car click does nothing while car 1 is still moving. It only counts after
		// Target1 stops the car.
		Click(950, 370);
		Assert.False(Obj("GarageCar2").activeInHierarchy);
		Engine.Collide(Obj("Target1"), first, null);
		Frames(2);
		Assert.Equal(Vector3.zero, first.rigidbody.velocity);
		Click(950, 370);
		Assert.True(Obj("GarageCar2").activeInHierarchy);
		Frames(5);
		Assert.True(first.rigidbody.velocity.z > 0);
		// Reaching Target2 hides car 1, sets its local z to -79.96838 and stores car 2 as the
		// selection.
		Engine.Collide(Obj("Target2"), first, null);
		Frames(1);
		Assert.False(first.activeInHierarchy);
		Assert.Equal(-79.96838f, first.transform.localPosition.z);
		Assert.Equal(2, PlayerPrefs.GetInt("SelectedPlayerCar"));
		Click(800, 680);
		Assert.Equal("levelScene", Scene);
		// A stored selection of 6 must show car 6 on load without logging any exception.
		PlayerPrefs.SetInt("SelectedPlayerCar", 6);
		Engine.LoadScene("carGarageScene");
		Frames(1);
		Assert.True(Obj("GarageCar6").activeInHierarchy);
		Assert.DoesNotContain(Engine.Lines, l => l.StartsWith("exception"));
		Click(100, 680);
		Assert.Equal("mainMenuScene", Scene);
	}

	[Fact]
	public void LevelSelect()
	{
		Begin("levelScene");
		// Level 1 opens with nothing stored: the click stores LevelNumer 1 and goes to loading.
		Click(300, 200);
		Assert.Equal(("loadingScene", 1), (Scene, PlayerPrefs.GetInt("LevelNumer")));
		Engine.LoadScene("levelScene");
		// Tapping locked level 2 shows the unlock hint and the lock texture. A second tap hides
		// the hint again.
		Click(820, 300);
		Frames(1);
		Assert.True(Drawn("atleast 3rd in Level 1") && Drawn("DrawTexture lockLevelTexture \"\" 540,113"));
		Click(820, 300);
		Frames(1);
		Assert.False(Drawn("To Unlock"));
		// Once Level2Unlocked is stored, the level 2 tile stores 2 and goes to loading.
		PlayerPrefs.SetInt("Level2Unlocked", 1);
		Click(700, 200);
		Assert.Equal(("loadingScene", 2), (Scene, PlayerPrefs.GetInt("LevelNumer")));
		Engine.LoadScene("levelScene");
		Click(200, 680);
		Assert.Equal("carGarageScene", Scene);
	}

	[Fact]
	public void Loading()
	{
		Begin(null, () => { PlayerPrefs.SetInt("LevelNumer", 3); PlayerPrefs.SetInt("SelectedPlayerCar", 1); });
		// The material is read before the single frame that leaves loading, so the sprite sheet's
		// offset and scale can still be checked.
		Frames(20);
		Engine.LoadScene("loadingScene");
		Material sheet = Get<Renderer>("LoadingSprite").material;
		Frames(1);
		// LevelNumer 3 leads to gamePlayScene 3 after one frame. At that point the sheet is a
		// quarter wide and offset half-way up.
		Assert.Equal("gamePlayScene 3", Scene);
		Assert.Equal(0.5f, sheet.GetTextureOffset("_MainTex").y);
		Assert.Equal(0.25f, sheet.GetTextureScale("_MainTex").x);
	}

	[Fact]
	public void RaceStartAndThePlayersCar()
	{
		Race(2);
		Assert.True(Obj("PlayerCar2").activeInHierarchy);
		Assert.False(Obj("PlayerCar1").activeInHierarchy);
		GameObject car = Obj("PlayerCar2");
		WheelCollider wheel = Get<WheelCollider>("PlayerCar2_FrontLeft");
		// Full throttle and full left steer are held from the start. During the first 100 frames
		// the countdown keeps the race stopped, so torque stays 0.
		Engine.SetAxis("Vertical", 1);
		Engine.SetAxis("Horizontal", -1);
		Frames(100);
		Assert.False(Timer_Script.startRace);
		Assert.Equal(0, wheel.motorTorque);
		// By frame 160 the race has started, and the held axes give 600 torque and -25 steer.
		Frames(60);
		Assert.True(Timer_Script.startRace && Timer_Script.timer > 0);
		Assert.Equal((600f, -25f), (wheel.motorTorque, wheel.steerAngle));
		Assert.True(car.rigidbody.velocity.magnitude > 0);
		Assert.True(Printed("audio: play bgMusic_GamePlayClip volume 0.025") && Printed("audio: play engineSound_Clip volume 0.5"));
		// On the ground plane the camera trails the car by 16 units, checked to whole units.
		Vector3 behind = car.transform.position - Obj("MainCamera").transform.position;
		Assert.Equal(16, new Vector3(behind.x, 0, behind.z).magnitude, 0);
		// The front-left mesh follows its collider's x and sits at wheel-radius height.
		Vector3 mesh = Obj("PlayerCar2_FrontLeft_Mesh").transform.position;
		Assert.Equal(wheel.transform.position.x, mesh.x, 3);
		Assert.Equal(wheel.radius, mesh.y, 3);
		// A further 100 frames of steered driving leave skid mark clones.
		Frames(100);
		Assert.NotEmpty(Engine.Named("SkidMark(Clone)"));
	}

	[Fact]
	public void AIOpponents()
	{
		Race(1);
		GameObject player = Obj("PlayerCar1"), second = Obj("Enemy_AICar02"), third = Obj("Enemy_AICar03");
		Assert.Same(player, Get<AI_Script>("Enemy_AICar02").PlayerCar);
		Assert.True((bool)Field(Get<AI_Script1>("Enemy_AICar01"), "onSecondRoute"));
		// Only car 2's FL wheel gets ground contact. Car 2 is still at frame 140 and faster than 3
		// by frame 180, while car 3, with no contact, stays at rest.
		Engine.Collide(second, Obj("Ground"), Obj("Enemy_AICar02_FL"));
		Frames(140);
		Assert.Equal(0, second.rigidbody.velocity.magnitude);
		Frames(40);
		Assert.True(second.rigidbody.velocity.magnitude > 3);
		Assert.Equal(0, third.rigidbody.velocity.magnitude);
		Assert.NotEqual(0, Obj("Enemy_AICar02_FL").transform.localEulerAngles.y);
		var brain = Get<AI_Script2>("Enemy_AICar03");
		GameObject fourth = Obj("Enemy_AICar04");
		// Stopped cars past a waypoint turn toward it after 3 seconds, and not again until 3 more have passed.
		GameObject[] stopped = { Obj("Enemy_AICar01"), third, fourth };
		// Car 3's brain moves its target to WayPoint_2 when it passes WayPoint_1.
		foreach (GameObject car in stopped) Engine.Trigger(Obj("WayPoint_1"), car, true);
		Assert.Equal("WayPoint_2", ((WayPoint)Field(brain, "activeWayPoint")).name);
		Frames(160);
		// After 160 frames, stopped car 3 has turned to about 162 degrees.
		Assert.Equal(162, third.transform.eulerAngles.y, 1);
		// The rotations are reset. Ten frames later no car has turned again, but after 150 more
		// each has.
		foreach (GameObject car in stopped) car.transform.rotation = Quaternion.identity;
		Frames(10);
		Assert.All(stopped, car => Assert.Equal(0, car.transform.eulerAngles.y));
		Frames(150);
		Assert.All(stopped, car => Assert.NotEqual(0, car.transform.eulerAngles.y));
		// Hitting the FL_Collider pushes the player sideways to an x speed of 8 or -10.
		Engine.Collide(second, Obj("FL_Collider"), null);
		Assert.Contains(player.rigidbody.velocity.x, new[] { 8f, -10f });
		Engine.DrawGizmos();
		Assert.Contains(Engine.Lines, l => l.StartsWith("gizmo: line (56.43, 0.5, 77.67) to (91.3, 0.5, 29.67)"));
		// Enemy 4 enters the Checkpoint_22 mark only when it faces it and some ray to it is clear.
		Obj("Enemy_AICar05").SetActive(false);
		// With enemy 5 off and car 4 facing +z, a mark 10 behind it is ignored for a frame and
		// then moved 10 ahead.
		fourth.transform.rotation = Quaternion.identity;
		GameObject mark = new GameObject("Checkpoint_22") { tag = "checkpointFalse" };
		mark.transform.position = fourth.transform.TransformPoint(new Vector3(0, 0, -10));
		Frames(1);
		mark.transform.position = fourth.transform.TransformPoint(new Vector3(0, 0, 10));
		// The five layer-8 walls sit in front, to both sides, above and below. They block every
		// ray, so nothing is logged until they are destroyed.
		GameObject[] walls = new[] { Vector3.forward, Vector3.right, -Vector3.right, Vector3.up, -Vector3.up }.Select(side =>
		{
			GameObject wall = new GameObject("Wall") { layer = 8 };
			wall.AddComponent<Collider>().size = new Vector3(20, 20, 20);
			wall.transform.position = fourth.transform.position + side * 11.5f;
			return wall;
		}).ToArray();
		Frames(1);
		Assert.False(Printed("log: ENTROU"));
		foreach (GameObject wall in walls) Object.Destroy(wall);
		Frames(2);
		Assert.True(Printed("log: ENTROU"));
	}

	[Fact]
	public void RaceHUD()
	{
		Race(1);
		// Enemy 1 passing checkpoint 3 before the player has any checkpoint must neither show
		// Wrong Way nor throw.
		Engine.Trigger(Obj("3"), Obj("Enemy_AICar01"), true);
		Frames(1);
		Assert.False(Drawn("Wrong Way"));
		Assert.DoesNotContain(Engine.Lines, l => l.StartsWith("exception"));
		// After the player's checkpoint 1, the HUD shows "2/6" and "0/2".
		Engine.Trigger(Obj("1"), Obj("PlayerCar1"), true);
		Frames(1);
		Assert.Equal((1, 3), (carsController_Script.player_checkPoint, carsController_Script.enemy1_checkPoint));
		Assert.True(Drawn("\"2/6\"") && Drawn("\"0/2\"") && !Drawn("Wrong Way"));
		// Crossing the finish and then facing 300 degrees gives "1/6", "1/2" and Wrong Way.
		Engine.Trigger(Obj("FinishLine"), Obj("PlayerCar1"), true);
		Obj("PlayerCar1").transform.rotation = Quaternion.Euler(0, 300, 0);
		Frames(1);
		Assert.True(Drawn("\"1/6\"") && Drawn("\"1/2\"") && Drawn("\"Wrong Way\""));
	}

	[Fact]
	public void FinishAndResults()
	{
		Race(1);
		Frames(200);
		// After 200 frames the race is running. Enemy 1 crosses the finish three times first, then
		// the player crosses three times one frame apart, which ends the race.
		for (int i = 0; i < 3; i++) Engine.Trigger(Obj("FinishLine"), Obj("Enemy_AICar01"), true);
		Frames(1);
		for (int i = 0; i < 3; i++)
		{
			Engine.Trigger(Obj("FinishLine"), Obj("PlayerCar1"), true);
			Frames(1);
		}
		Frames(1);
		Assert.Equal("gameOverScene", Scene);
		Assert.Equal("bgMusic_MenuClip", Get<StartUpSoundController_Script>("StartUpSoundController").bgMusic.clip.name);
		// The results labels list the names in finish order, followed by enemy 1's formatted time
		// at index 6.
		string[] names = Engine.Gui.Where(g => g.StartsWith("Label labelsSyle")).Select(g => g.Split('"')[1]).ToArray();
		Assert.Equal(new[] { "Enemy 1", "Player", "Enemy 2", "Enemy 3", "Enemy 4", "Enemy 5" }, names.Take(6));
		Assert.Equal(Timer_Script.setTimeFormatforDisplay(Timer_Script.enemy1_Timer), names[6]);
		// Second place in level 1 unlocks level 2. The notice is shown only on the first visit to
		// the results.
		Assert.Equal(1, PlayerPrefs.GetInt("Level2Unlocked"));
		Assert.Contains("Level 2 Unlocked", names);
		Click(700, 180);
		Assert.Equal("loadingScene", Scene);
		Engine.LoadScene("gameOverScene");
		Frames(1);
		Assert.False(Drawn("Level 2 Unlocked"));
		Click(700, 300);
		Assert.Equal("mainMenuScene", Scene);
	}

	[Fact]
	public void Pause()
	{
		Race(1);
		// A pause click at frame 100 is ignored. At frame 150 it pauses, disables controls and
		// mutes the engine.
		Frames(100);
		Click(900, 300);
		Assert.False(PauseController_Script.paused);
		Frames(50);
		Click(900, 300);
		Assert.True(PauseController_Script.paused && PlayerCar_Script.disableControls);
		Assert.Equal(0, SoundController_Script.EVolume);
		// Time scale reaches 0 within two frames, and a single interstitial request is logged.
		Frames(2);
		Assert.Equal(0, Time.timeScale);
		Assert.Single(Engine.Lines, "ad: interstitial asked for, none shown");
		// Restart reloads level 1 with normal time, controls back on and engine volume 0.5.
		Click(600, 280);
		Frames(1);
		Assert.Equal(("gamePlayScene 1", 1f), (Scene, Time.timeScale));
		Assert.False(PlayerCar_Script.disableControls);
		Assert.Equal(0.5f, SoundController_Script.EVolume);
		Assert.Empty(Engine.Named("LeadBoltAd"));
		// Pausing again in the reloaded race shows Resume and adds no further ad line or
		// exception.
		Click(900, 300);
		Frames(1);
		Assert.True(Drawn("resumeButtonSyle") && Time.timeScale == 0);
		Assert.Single(Engine.Lines, l => l.StartsWith("ad:") || l.StartsWith("exception"));
		Click(600, 200);
		Assert.Equal((1f, false), (Time.timeScale, PlayerCar_Script.disableControls));
		Click(900, 300);
		Frames(1);
		// Main Menu from the pause screen loads the menu with normal time and switches back to the
		// menu clip.
		Click(700, 450);
		Assert.Equal(("mainMenuScene", 1f), (Scene, Time.timeScale));
		Frames(1);
		Assert.Equal("bgMusic_MenuClip", Get<StartUpSoundController_Script>("StartUpSoundController").bgMusic.clip.name);
	}

	[Fact]
	public void MoreGamesAndCredits()
	{
		Begin("moreGamesListScene");
		Frames(1);
		var list = Get<MoreGames_Script>("MoreGames");
		Assert.True(Drawn("\"Game 4\""));
		// A touch that begins and ends at the same point selects row 1.
		Engine.Touch(new Touch { phase = TouchPhase.Began, position = new Vector2(500, 500) });
		Frames(1);
		Engine.Touch(new Touch { phase = TouchPhase.Ended, position = new Vector2(500, 500) });
		Frames(1);
		Assert.True(Printed("log: Player selected row 1"));
		// A 30 drag scrolls by exactly 30. Releasing with deltaTime 0.1 keeps it coasting in
		// shrinking steps.
		Engine.Touch(new Touch { phase = TouchPhase.Moved, position = new Vector2(500, 500), deltaPosition = new Vector2(0, 30) });
		Frames(1);
		Assert.Equal(30, list.scrollPosition.y);
		Engine.Touch(new Touch { phase = TouchPhase.Ended, position = new Vector2(500, 500), deltaPosition = new Vector2(0, 30), deltaTime = 0.1f });
		Frames(2);
		float coasted = list.scrollPosition.y;
		Frames(1);
		float step = list.scrollPosition.y - coasted;
		Frames(1);
		Assert.True(step > 0 && list.scrollPosition.y - coasted - step < step);
		// A large drag is clamped at 8 rows of 107 minus the 668 view, which is 188.
		Engine.Touch(new Touch { phase = TouchPhase.Moved, position = new Vector2(500, 500), deltaPosition = new Vector2(0, 500) });
		Frames(2);
		Assert.Equal(8 * 107 - 668, list.scrollPosition.y);
		ClickOn("\"Download\"");
		Assert.Contains(Engine.Lines, l => l.StartsWith("url: https://example.com/game"));
		Click(50, 40);
		Assert.Equal("mainMenuScene", Scene);
		// The list is left with Escape and the other two scenes with a click at 150,700.
		// Engine.Click does not step a frame, so one is stepped here.
		foreach (string scene in new[] { "moreGamesListScene", "moreGamesScene", "creditsScene" })
		{
			Engine.LoadScene(scene);
			Frames(1);
			if (scene == "moreGamesListScene") Engine.Key(KeyCode.Escape); else Engine.Click(150, 700);
			Frames(1);
			Assert.Equal("mainMenuScene", Scene);
		}
	}

	[Fact]
	public void Snow()
	{
		// Outside the shelter, snow builds up and particles fall. Inside, the alpha is frozen and
		// emission stops.
		Begin("snowScene");
		Material snow = Get<Renderer>("SnowSurface").material;
		Frames(5);
		Assert.True(snow.color.a > 0.25f && Get<ParticleEmitter>("SnowParticles").emit);
		Engine.Trigger(Obj("Shelter"), Obj("Player"), true);
		float alpha = snow.color.a;
		Frames(5);
		Assert.Equal(alpha, snow.color.a);
		Assert.False(Get<ParticleEmitter>("SnowParticles").emit);
		// Twenty frames after leaving the shelter, vertex 4 has risen above 0.
		Engine.Trigger(Obj("Shelter"), Obj("Player"), false);
		Frames(20);
		Mesh mesh = Get<MeshFilter>("SnowSurface").mesh;
		Assert.True(mesh.vertices[4].y > 0);
		Transform player = Obj("Player").transform;
		// Walking +x by 0.2 a frame ploughs the snow at vertex 0 and leaves plough particles,
		// footprints and foot sounds.
		for (int i = 0; i < 10; i++)
		{
			player.position += new Vector3(0.2f, 0, 0);
			Frames(1);
		}
		Assert.True(mesh.vertices[0].y < mesh.vertices[4].y);
		Assert.NotEmpty(Engine.Named("PlowParticles(Clone)"));
		Assert.NotEmpty(Engine.Named("FootprintR(Clone)"));
		Assert.NotEmpty(Engine.Named("FootprintL(Clone)"));
		Assert.True(Printed("audio: play footSound volume 1"));
		int sounds = Engine.Lines.Count(l => l == "audio: play footSound volume 1");
		// With Vertical held, snowfall stops. Footprints at x 20 alternate right and left, with
		// the counts at most one apart, and each print adds one foot sound.
		Engine.SetAxis("Vertical", 1);
		Frames(50);
		Assert.False(Get<SnowGlobalControl>("SnowGlobalControl").snowFall);
		Assert.DoesNotContain(Engine.Named("FootprintL(Clone)"), f => f.transform.position.x < 1);
		GameObject[] tracks = Engine.Named("FootprintR(Clone)").Concat(Engine.Named("FootprintL(Clone)")).Where(f => f.transform.position.x == 20).ToArray();
		int right = tracks.Count(f => f.name == "FootprintR(Clone)");
		Assert.True(right > 0 && System.Math.Abs(tracks.Length - 2 * right) <= 1);
		Assert.Equal(sounds + tracks.Length, Engine.Lines.Count(l => l == "audio: play footSound volume 1"));
		// Fifty frames later those prints are destroyed, and a destroyed object compares as false.
		Frames(50);
		Assert.DoesNotContain(tracks, f => f);
	}

	[Fact]
	public void TriangleMeshes()
	{
		// 200×200 makes 40000 triangles, split 21666 and 18334. The same size returns the cached
		// array, and Cleanup nulls the cache and destroys the meshes.
		Mesh[] meshes = Triangles.GetMeshes(200, 200);
		Assert.Equal(new[] { 21666, 18334 }, meshes.Select(m => m.triangles.Length / 3));
		Assert.Same(meshes, Triangles.GetMeshes(200, 200));
		Triangles.Cleanup();
		Assert.Null(Triangles.meshes);
		Assert.False(meshes[0]);
	}
}
