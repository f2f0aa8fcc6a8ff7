/*
 * Shows the race results and unlock messages after a race, and lets the player restart or return
 * to the menu. Start first updates the stored unlock flags from the level number and finishing
 * position, then creates a display flag for each level if it is missing. OnGUI draws six result
 * rows from static Timer_Script data, plus an unlock label when a level is unlocked and its
 * display flag is 1. OnDestroy sets that flag to 0, so each unlock message appears on only one
 * game over screen.
 */
using System;
using UnityEngine;
[Serializable]
public class GameOverController_Script : MonoBehaviour
{
	private float originalWidth = 1024f;

	private float originalHeight = 768f;

	private Vector3 scale;

	public GUISkin skin;

	private GameObject[] destroyObjects;

	public StartUpSoundController_Script startUpSoundController;

	public Texture gameOverTexture;

	public Texture resultboardTexture;

	public GUIStyle bgLayerStyle;

	public GUIStyle labelsSyle;

	public GUIStyle restartButtonSyle;

	public GUIStyle mainMenuButtonSyle;

	public void Start()
	{
		levelUnlockingManagment();

		// The flag is created only when absent, so a flag already set to 0 by OnDestroy stays 0 on
		// later visits.
		if (PlayerPrefs.HasKey("displayLevel2UnlockedTag"))
		{
			Debug.Log("haskey");
		}
		else
		{
			PlayerPrefs.SetInt("displayLevel2UnlockedTag", 1);
		}
		if (PlayerPrefs.HasKey("displayLevel3UnlockedTag"))
		{
			Debug.Log("haskey");
		}
		else
		{
			PlayerPrefs.SetInt("displayLevel3UnlockedTag", 1);
		}
		if (PlayerPrefs.HasKey("displayLevel4UnlockedTag"))
		{
			Debug.Log("haskey");
		}
		else
		{
			PlayerPrefs.SetInt("displayLevel4UnlockedTag", 1);
		}
		// Collected here so that the restart button can destroy these objects before reloading.
		destroyObjects = GameObject.FindGameObjectsWithTag("destroyObjectOnRestart");
		startUpSoundController = (StartUpSoundController_Script)UnityEngine.Object.FindObjectOfType(typeof(StartUpSoundController_Script));
	}

	public void Update()
	{
	}

	public void OnGUI()
	{
		// Layout uses a 1024 by 768 space scaled to the actual screen, and the saved matrix is
		// restored at the end.
		scale.x = Screen.width / originalWidth;
		scale.y = Screen.height / originalHeight;
		scale.z = 1;
		Matrix4x4 svMat = GUI.matrix;
		GUI.skin = skin;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
		GUI.skin.label.fontSize = 30;
		GUI.Box(new Rect(0f, 0f, originalWidth, originalHeight), string.Empty, bgLayerStyle);
		GUI.DrawTexture(new Rect(645f, 65f, 300f, 100f), gameOverTexture);
		GUI.DrawTexture(new Rect(110f, 75f, 552f, 316f), resultboardTexture);
		// Each row uses one value of timePositionArray twice: as a key into tempHash for the text
		// at x 300, and cast to float as the formatted time at x 510. Rows run from index 0 at the
		// top to index 5.
		GUI.Label(new Rect(300f, 165f, 400f, 400f), Timer_Script.tempHash[Timer_Script.timePositionArray[0]].ToString(), labelsSyle);
		GUI.Label(new Rect(300f, 200f, 200f, 200f), Timer_Script.tempHash[Timer_Script.timePositionArray[1]].ToString(), labelsSyle);
		GUI.Label(new Rect(300f, 235f, 200f, 200f), Timer_Script.tempHash[Timer_Script.timePositionArray[2]].ToString(), labelsSyle);
		GUI.Label(new Rect(300f, 275f, 200f, 200f), Timer_Script.tempHash[Timer_Script.timePositionArray[3]].ToString(), labelsSyle);
		GUI.Label(new Rect(300f, 310f, 200f, 200f), Timer_Script.tempHash[Timer_Script.timePositionArray[4]].ToString(), labelsSyle);
		GUI.Label(new Rect(300f, 345f, 200f, 200f), Timer_Script.tempHash[Timer_Script.timePositionArray[5]].ToString(), labelsSyle);
		GUI.Label(new Rect(510f, 165f, 400f, 400f), Timer_Script.setTimeFormatforDisplay((float)Timer_Script.timePositionArray[0]), labelsSyle);
		GUI.Label(new Rect(510f, 200f, 200f, 200f), Timer_Script.setTimeFormatforDisplay((float)Timer_Script.timePositionArray[1]), labelsSyle);
		GUI.Label(new Rect(510f, 235f, 200f, 200f), Timer_Script.setTimeFormatforDisplay((float)Timer_Script.timePositionArray[2]), labelsSyle);
		GUI.Label(new Rect(510f, 275f, 200f, 200f), Timer_Script.setTimeFormatforDisplay((float)Timer_Script.timePositionArray[3]), labelsSyle);
		GUI.Label(new Rect(510f, 310f, 200f, 200f), Timer_Script.setTimeFormatforDisplay((float)Timer_Script.timePositionArray[4]), labelsSyle);
		GUI.Label(new Rect(510f, 345f, 200f, 200f), Timer_Script.setTimeFormatforDisplay((float)Timer_Script.timePositionArray[5]), labelsSyle);
		if (GUI.Button(new Rect(600f, 130f, 339f, 117f), string.Empty, restartButtonSyle))
		{
			startUpSoundController.SendMessage("playButtonSound");
			foreach (GameObject o in destroyObjects)
			{
				UnityEngine.Object.Destroy(o);
			}
			Application.LoadLevel("loadingScene");
		}
		if (GUI.Button(new Rect(600f, 200f, 339f, 117f), string.Empty, mainMenuButtonSyle))
		{
			startUpSoundController.SendMessage("playButtonSound");
			MainMenuController_Script.isFromGamePlay = false;
			Application.LoadLevel("mainMenuScene");
		}
		// All three unlock labels share one rectangle, so when several show, later ones draw over
		// earlier ones.
		if (PlayerPrefs.GetInt("displayLevel2UnlockedTag") == 1 && PlayerPrefs.GetInt("Level2Unlocked") == 1)
		{
			GUI.Label(new Rect(120f, 670f, 400f, 400f), "Level 2 Unlocked", labelsSyle);
		}
		if (PlayerPrefs.GetInt("displayLevel3UnlockedTag") == 1 && PlayerPrefs.GetInt("Level3Unlocked") == 1)
		{
			GUI.Label(new Rect(120f, 670f, 400f, 400f), "Level 3 Unlocked", labelsSyle);
		}
		if (PlayerPrefs.GetInt("displayLevel4UnlockedTag") == 1 && PlayerPrefs.GetInt("Level4Unlocked") == 1)
		{
			GUI.Label(new Rect(120f, 670f, 400f, 400f), "Level 4 Unlocked", labelsSyle);
		}
		GUI.matrix = svMat;
		// restore matrix before returning
	}

	public virtual void levelUnlockingManagment()
	{
		// Thresholds tighten by level: level 1 needs PlayerPosition below 4, level 2 below 3, and
		// level 3 below 2. For example, LevelNumer 2 with PlayerPosition 2 unlocks level 3. GetInt
		// returns 0 for a missing key.
		if (PlayerPrefs.GetInt("LevelNumer") == 1 && PlayerPrefs.GetInt("PlayerPosition") < 4)
		{
			PlayerPrefs.SetInt("Level2Unlocked", 1);
		}
		if (PlayerPrefs.GetInt("LevelNumer") == 2 && PlayerPrefs.GetInt("PlayerPosition") < 3)
		{
			PlayerPrefs.SetInt("Level3Unlocked", 1);
		}
		if (PlayerPrefs.GetInt("LevelNumer") == 3 && PlayerPrefs.GetInt("PlayerPosition") < 2)
		{
			PlayerPrefs.SetInt("Level4Unlocked", 1);
		}
	}

	public void OnDestroy()
	{
		// Only flags whose level is unlocked are cleared, so a message not yet earned stays
		// pending.
		if (PlayerPrefs.GetInt("displayLevel2UnlockedTag") == 1 && PlayerPrefs.GetInt("Level2Unlocked") == 1)
		{
			PlayerPrefs.SetInt("displayLevel2UnlockedTag", 0);
		}
		if (PlayerPrefs.GetInt("displayLevel3UnlockedTag") == 1 && PlayerPrefs.GetInt("Level3Unlocked") == 1)
		{
			PlayerPrefs.SetInt("displayLevel3UnlockedTag", 0);
		}
		if (PlayerPrefs.GetInt("displayLevel4UnlockedTag") == 1 && PlayerPrefs.GetInt("Level4Unlocked") == 1)
		{
			PlayerPrefs.SetInt("displayLevel4UnlockedTag", 0);
		}
	}
}
