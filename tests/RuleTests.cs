/*
 * Calls single script methods directly, setting static and private fields by hand to reach bounds
 * and branches that the full runs seldom hit. Most tests load a scene first so the components
 * exist. Some build objects alone after Engine.Reset.
 */
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static Game;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
	[Fact]
	public void SoundStepsStopAtTheirBounds()
	{
		Begin("settingsSoundMenu");
		Frames(1);
		var music = Get<StartUpSoundController_Script>("StartUpSoundController");
		// Music stops at 0.25 going up and at 0 going down. FX stops at 0.5 after two steps up
		// from 0.45, and at 0 going down. None of these steps stores soundVolume.
		music.bgMusic.volume = 0.25f;
		music.soundVolumeInc();
		Assert.Equal(0.25f, music.bgMusic.volume);
		music.bgMusic.volume = 0;
		music.soundVolumeDec();
		Assert.Equal(0, music.bgMusic.volume);
		StartUpSoundController_Script.buttonSound.volume = 0.45f;
		music.FXVolumeInc();
		music.FXVolumeInc();
		Assert.Equal(0.5f, StartUpSoundController_Script.buttonSound.volume);
		StartUpSoundController_Script.buttonSound.volume = 0;
		music.FXVolumeDec();
		Assert.Equal(0, StartUpSoundController_Script.buttonSound.volume);
		Assert.False(PlayerPrefs.HasKey("soundVolume"));

		var bars = Get<settingSoundVolumeController_Script>("SettingsController");
		// Bars move in steps of 30 and clamp: 270 goes to 300 and stays, 30 goes to 0 and stays.
		bars.progressBarWidth_Sound = 270;
		bars.soundProgressInc();
		bars.soundProgressInc();
		bars.progressBarWidth_FX = 30;
		bars.FXProgressDec();
		bars.FXProgressDec();
		Assert.Equal((300, 0), (bars.progressBarWidth_Sound, bars.progressBarWidth_FX));
	}

	[Fact]
	public void LapOffsetsAndPlaces()
	{
		Race(1);
		var cars = Get<carsController_Script>("carsController");
		// The lap checks are the lap count times 1200 (4 gives 4800, 2 gives 2400). Lap 5 leaves
		// 4800 unchanged.
		carsController_Script.player_lapCount = 4;
		carsController_Script.enemy3_lapCount = 2;
		cars.manageCarLaps();
		Assert.Equal((4800, 2400), (cars.player_lapCountCheck, cars.enemy3_lapCountCheck));
		carsController_Script.player_lapCount = 5;
		cars.manageCarLaps();
		Assert.Equal(4800, cars.player_lapCountCheck);

		carsController_Script.player_lapCount = 0;
		cars.manageCarLaps();
		// With enemy scores 5, 12, 30, 40 and 1210, player 35 is 3rd, 1211 is 1st, 2 is 6th and 8
		// is 5th.
		int[] enemies = { 5, 12, 30, 40, 1210 };
		carsController_Script.enemy1_checkPoint = enemies[0];
		carsController_Script.enemy2_checkPoint = enemies[1];
		carsController_Script.enemy3_lapCount = 0;
		cars.manageCarLaps();
		carsController_Script.enemy3_checkPoint = enemies[2];
		carsController_Script.enemy4_checkPoint = enemies[3];
		carsController_Script.enemy5_checkPoint = enemies[4];
		foreach (var (score, place) in new[] { (35, 3), (1211, 1), (2, 6), (8, 5) })
		{
			carsController_Script.player_checkPoint = score;
			cars.displayPositions();
			Assert.Equal(place, PlayerPrefs.GetInt("PlayerPosition"));
		}
		// A tie with enemy 3 at 30 gives the player 5th.
		carsController_Script.player_checkPoint = 30;
		cars.displayPositions();
		Assert.Equal(5, PlayerPrefs.GetInt("PlayerPosition"));
	}

	[Fact]
	public void GearsShiftUpAndDown()
	{
		Begin("carGarageScene");
		Frames(1);
		var car = Get<GarageCar_Script>("GarageCar1");
		// Engine rpm 4310 shifts up to gear 1. From gear 3, rpm 423 drops to gear 0, and 2000 in
		// gear 0 does not shift.
		car.FrontLeftWheel.rpm = 1000;
		SetField(car, "EngineRPM", 4310f);
		car.ShiftGears();
		Assert.Equal(1, car.CurrentGear);
		car.CurrentGear = 3;
		car.FrontLeftWheel.rpm = 300;
		SetField(car, "EngineRPM", 423f);
		car.ShiftGears();
		Assert.Equal(0, car.CurrentGear);
		SetField(car, "EngineRPM", 2000f);
		car.ShiftGears();
		Assert.Equal(0, car.CurrentGear);
	}

	[Fact]
	public void LevelsUnlockByTheirThresholds()
	{
		Engine.Reset();
		Engine.Output = null;
		var results = new GameObject("GameOverController").AddComponent<GameOverController_Script>();
		// Level 1 needs 3rd or better, level 2 needs 2nd and level 3 needs 1st. DeleteAll clears
		// each case.
		foreach (var (level, place, unlocks) in new[] { (1, 3, true), (1, 4, false), (2, 2, true), (2, 3, false), (3, 1, true), (3, 2, false) })
		{
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("LevelNumer", level);
			PlayerPrefs.SetInt("PlayerPosition", place);
			results.levelUnlockingManagment();
			Assert.Equal(unlocks ? 1 : 0, PlayerPrefs.GetInt("Level" + (level + 1) + "Unlocked"));
		}
	}

	[Fact]
	public void FinishTimesForFinishedAndUnfinishedCars()
	{
		Race(1);
		Timer_Script.timer = 100;
		Timer_Script.player_Timer = 90;
		Timer_Script.enemy1_Timer = 80;
		carsController_Script.player_lapCount = 3;
		carsController_Script.player_checkPoint = 9;
		carsController_Script.enemy2_lapCount = 2;
		carsController_Script.enemy2_checkPoint = 4;
		// Enemy 1's set time is kept. Unfinished enemy 2 gets the race timer plus 0.1 × 1205 plus
		// 0.02, and the order follows the times.
		Timer_Script.assignTimersToEachCar();
		Timer_Script.setPositionsAccordingToTime();
		Assert.Equal(80, Timer_Script.enemy1_Timer);
		Assert.Equal(100 + 0.1f * 1205 + 0.02f, Timer_Script.enemy2_Timer, 3);
		string[] order = Enumerable.Range(0, 6).Select(i => (string)Timer_Script.tempHash[Timer_Script.timePositionArray[i]]).ToArray();
		Assert.Equal(new[] { "Enemy 1", "Player", "Enemy 2", "Enemy 3", "Enemy 4", "Enemy 5" }, order);
		// 83.456 seconds is shown as 01:23:45.
		Assert.Equal("01:23:45", Timer_Script.setTimeFormatforDisplay(83.456f));
	}

	[Fact]
	public void TouchesMapToRowsInsideTheList()
	{
		Begin("moreGamesListScene");
		Frames(1);
		var list = Get<MoreGames_Script>("MoreGames");
		// Rows are 107 high. y 618 is row 0 at scroll 0 and row 1 at scroll 107.
		Assert.Equal(0, list.TouchToRowIndex(new Vector2(500, 618)));
		list.scrollPosition.y = 107;
		Assert.Equal(1, list.TouchToRowIndex(new Vector2(500, 618)));
		list.scrollPosition.y = 400;
		Assert.Equal(8, list.TouchToRowIndex(new Vector2(500, 20)));
		Assert.True(list.IsTouchInsideList(new Vector2(500, 400)));
		Assert.False(list.IsTouchInsideList(new Vector2(500, 762)));
	}

	[Fact]
	public void TrianglesSplitAtTheMeshLimitAndCacheBySize()
	{
		Triangles.Cleanup();
		// 21666 triangles fit in one mesh, while 100×217 needs two. The second mesh starts at uv2
		// (0.66, 216/217) and vertex x 0.32.
		Assert.Single(Triangles.GetMeshes(21666, 1));
		Mesh[] two = Triangles.GetMeshes(100, 217);
		Assert.Equal(0.66f, two[1].uv2[0].x, 5);
		Assert.Equal(216f / 217, two[1].uv2[0].y, 5);
		Assert.Equal(0.32f, two[1].vertices[0].x, 5);
		// The cache matches the size either way round, and a nulled mesh forces a rebuild.
		Assert.Same(two, Triangles.GetMeshes(217, 100));
		Triangles.meshes[1] = null;
		Assert.NotSame(two, Triangles.GetMeshes(100, 217));
		Triangles.Cleanup();
	}

	[Fact]
	public void CheckpointsSortByNumber()
	{
		Engine.Reset();
		// Names sort by number, so "10" comes after "9".
		GameObject[] sorted = SortingGO_Script.SortArray(new[] { "10", "2", "1", "9" }.Select(n => new GameObject(n)).ToArray());
		Assert.Equal(new[] { "1", "2", "9", "10" }, sorted.Select(g => g.name));
	}

	[Fact]
	public void AIBrakesByDragAndSwitchesRouteOncePerWaypoint()
	{
		Race(1);
		Timer_Script.startRace = true;
		GameObject car = Obj("Enemy_AICar02");
		var brain = car.GetComponent<AI_Script>();
		Engine.Collide(car, Obj("Ground"), Obj("Enemy_AICar02_BR"));
		// Aside targets brake with drag 4 above speed 10. Ahead targets brake only at waypoints:
		// drag 25 above 80 at WayPoint_2, and drag 1.2 above 20 aside at WayPoint_9.
		Vector3 ahead = car.transform.TransformPoint(new Vector3(0, 0, 50)), aside = car.transform.TransformPoint(new Vector3(50, 0, 10));
		float Drag(Vector3 target, float speed)
		{
			SetField(brain, "hasWheelContact", true);
			car.rigidbody.velocity = car.transform.forward * speed;
			brain.UpdateWithTargetPosition(target);
			return car.rigidbody.drag;
		}
		Assert.Equal(4, Drag(aside, 11));
		Assert.Equal(0, Drag(aside, 9.9f));
		Assert.Equal(0, Drag(ahead, 90));
		SetField(brain, "activeWayPoint", Engine.Named("WayPoint_2").Select(g => g.GetComponent<WayPoint2>()).First(w => w));
		Assert.Equal(25, Drag(ahead, 81));
		Assert.Equal(0, Drag(ahead, 79));
		SetField(brain, "activeWayPoint", Engine.Named("WayPoint_9").Select(g => g.GetComponent<WayPoint2>()).First(w => w));
		Assert.Equal(1.2f, Drag(aside, 21));
		Assert.Equal(0, Drag(aside, 9));

		// Enemy 1 keeps its second route through plain frames. Passing WayPoint_1 switches it off
		// and targets WayPoint_2.
		var first = Get<AI_Script1>("Enemy_AICar01");
		Assert.True((bool)Field(first, "onSecondRoute"));
		Frames(3);
		Assert.True((bool)Field(first, "onSecondRoute"));
		Engine.Trigger(Obj("WayPoint_1"), Obj("Enemy_AICar01"), true);
		Frames(1);
		Assert.False((bool)Field(first, "onSecondRoute"));
		Assert.Equal("WayPoint_2", ((WayPoint2)Field(first, "activeWayPoint2")).name);
	}
}
