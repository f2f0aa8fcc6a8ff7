/*
 * Holds the race clock and the cars' finishing times. Start holds controls for a 3 second
 * countdown; then the race starts and the clock runs. At the finish, assignTimersToEachCar gives
 * each car that has not finished a time by how far it trails the player, and maps every time to
 * its car's name; setPositionsAccordingToTime sorts the six times for the results board.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class Timer_Script : MonoBehaviour
{
	[NonSerialized]
	public static bool startRace;

	[NonSerialized]
	public static float timer;

	[NonSerialized]
	public static float player_Timer;

	[NonSerialized]
	public static float enemy1_Timer;

	[NonSerialized]
	public static float enemy2_Timer;

	[NonSerialized]
	public static float enemy3_Timer;

	[NonSerialized]
	public static float enemy4_Timer;

	[NonSerialized]
	public static float enemy5_Timer;

	[NonSerialized]
	public static Hash tempHash = new Hash();

	[NonSerialized]
	public static UnityScript.Lang.Array timePositionArray = new UnityScript.Lang.Array();

	private float startTime;

	public virtual void Start()
	{
		startRace = false;
		timer = 0;
		player_Timer = 0;
		enemy1_Timer = 0;
		enemy2_Timer = 0;
		enemy3_Timer = 0;
		enemy4_Timer = 0;
		enemy5_Timer = 0;
		PlayerCar_Script.disableControls = true;
		startTime = Time.time;
	}

	public virtual void Update()
	{
		// The countdown ends once: controls disabled later, by the pause, stay disabled.
		if (!startRace && Time.time - startTime >= 3)
		{
			startRace = true;
			PlayerCar_Script.disableControls = false;
		}
		else if (startRace)
		{
			timer += Time.deltaTime;
		}
	}

	/// <summary>
	/// A time of 0 means the car has not finished: it gets the race time plus 0.1 s for each point
	/// of progress (checkpoint + 1200 per lap) by which it trails the player, plus its number times
	/// 0.01 s, so that no two times are the same.
	/// </summary>
	private static float finishTime(float time, int lapCount, int checkPoint, int number)
	{
		if (time != 0)
		{
			return time;
		}
		int playerProgress = carsController_Script.player_checkPoint + 1200 * carsController_Script.player_lapCount;
		return timer + 0.1f * (playerProgress - checkPoint - 1200 * lapCount) + number * 0.01f;
	}

	public static void assignTimersToEachCar()
	{
		tempHash.Clear();
		player_Timer = finishTime(player_Timer, carsController_Script.player_lapCount, carsController_Script.player_checkPoint, 0);
		enemy1_Timer = finishTime(enemy1_Timer, carsController_Script.enemy1_lapCount, carsController_Script.enemy1_checkPoint, 1);
		enemy2_Timer = finishTime(enemy2_Timer, carsController_Script.enemy2_lapCount, carsController_Script.enemy2_checkPoint, 2);
		enemy3_Timer = finishTime(enemy3_Timer, carsController_Script.enemy3_lapCount, carsController_Script.enemy3_checkPoint, 3);
		enemy4_Timer = finishTime(enemy4_Timer, carsController_Script.enemy4_lapCount, carsController_Script.enemy4_checkPoint, 4);
		enemy5_Timer = finishTime(enemy5_Timer, carsController_Script.enemy5_lapCount, carsController_Script.enemy5_checkPoint, 5);
		tempHash[player_Timer] = "Player";
		tempHash[enemy1_Timer] = "Enemy 1";
		tempHash[enemy2_Timer] = "Enemy 2";
		tempHash[enemy3_Timer] = "Enemy 3";
		tempHash[enemy4_Timer] = "Enemy 4";
		tempHash[enemy5_Timer] = "Enemy 5";
	}

	public static void setPositionsAccordingToTime()
	{
		timePositionArray = new UnityScript.Lang.Array();
		timePositionArray[0] = player_Timer;
		timePositionArray[1] = enemy1_Timer;
		timePositionArray[2] = enemy2_Timer;
		timePositionArray[3] = enemy3_Timer;
		timePositionArray[4] = enemy4_Timer;
		timePositionArray[5] = enemy5_Timer;
		timePositionArray.sort();
	}

	/// <summary>
	/// Minutes, seconds and hundredths: 83.456 gives "01:23:45".
	/// </summary>
	public static string setTimeFormatforDisplay(float time)
	{
		int minutes = (int)(time / 60);
		int seconds = (int)(time % 60);
		int hundredths = (int)(time * 100 % 100);
		return string.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, hundredths);
	}
}
