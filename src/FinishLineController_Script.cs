/*
 * Counts laps as cars cross this trigger and stores each car's finish time from Timer_Script when
 * its count reaches 3. It ends the race once the player has 3 laps.
 */
using System;
using UnityEngine;
[Serializable]
public class FinishLineController_Script : MonoBehaviour
{
	public StartUpSoundController_Script startUpSoundController;

	public void Start()
	{
		startUpSoundController = (StartUpSoundController_Script)UnityEngine.Object.FindObjectOfType(typeof(StartUpSoundController_Script));
	}

	public void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("playerCar"))
		{
			carsController_Script.player_lapCount++;
			// Only the crossing that makes the count exactly 3 stores the time, so later crossings
			// keep the first finish time.
			if (carsController_Script.player_lapCount == 3 )
			{
				Timer_Script.player_Timer = Timer_Script.timer;
			}

		}
		if (other.CompareTag("enemyCar1"))
		{
			carsController_Script.enemy1_lapCount++;
			if (carsController_Script.enemy1_lapCount == 3 )
			{
				Timer_Script.enemy1_Timer = Timer_Script.timer;
			}
		}
		if (other.CompareTag("enemyCar2"))
		{
			carsController_Script.enemy2_lapCount++;
			if (carsController_Script.enemy2_lapCount == 3 )
			{
				Timer_Script.enemy2_Timer = Timer_Script.timer;
			}
		}
		if (other.CompareTag("enemyCar3"))
		{
			carsController_Script.enemy3_lapCount++;
			if (carsController_Script.enemy3_lapCount == 3 )
			{
				Timer_Script.enemy3_Timer = Timer_Script.timer;
			}
		}
		if (other.CompareTag("enemyCar4"))
		{
			carsController_Script.enemy4_lapCount++;
			if (carsController_Script.enemy4_lapCount == 3 )
			{
				Timer_Script.enemy4_Timer = Timer_Script.timer;
			}
		}
		if (other.CompareTag("enemyCar5"))
		{
			carsController_Script.enemy5_lapCount++;
			if (carsController_Script.enemy5_lapCount == 3  ) 
			{
				Timer_Script.enemy5_Timer = Timer_Script.timer;
			}
		}
		// This is checked after any car enters, so the scene ends as soon as the player's count is
		// 3.
		if (carsController_Script.player_lapCount == 3 ) {
			gameOver ();
		}
	}
	
	/// <summary>
	/// Timers are assigned and positions set before the scene load, so the static Timer_Script data
	/// is ready when the game over screen reads it. The music change goes through the sound
	/// controller found in Start.
	/// </summary>
	public virtual void gameOver()
	{
		Timer_Script.assignTimersToEachCar();
		Timer_Script.setPositionsAccordingToTime();
		startUpSoundController.SendMessage("setMenuBGMusic");
		Application.LoadLevel("gameOverScene");
	}
}
