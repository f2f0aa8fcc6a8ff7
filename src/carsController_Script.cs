/*
 * Tracks race progress for the player and five AI cars and draws the race HUD from it. Start
 * resets the static lap and checkpoint counters, activates the car picked in PlayerPrefs, hands
 * that car to each AI car by message, and loads the checkpoint objects in order. Each Update turns
 * lap counts into score offsets, adds checkpoint indices to rank the player, formats the lap text
 * and checks the player's heading. OnGUI then draws the strings built this frame. This class only
 * resets and reads the static counters.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class carsController_Script : MonoBehaviour
{
	private float originalWidth = 1024f;

	private float originalHeight = 768f;

	private Vector3 scale;

	public GUISkin skin;

	public GameObject[] playerCarArray;

	public GameObject[] enemyCarArray;

	/// <summary>
	/// Holds the five enemy progress scores. It is re-sorted ascending every frame, so slot 4 is
	/// the leading enemy and slot 0 the last.
	/// </summary>
	public UnityScript.Lang.Array positionArray = new UnityScript.Lang.Array();

	private GameObject[] checkPointsArray;

	[NonSerialized]
	public static int player_lapCount;

	[NonSerialized]
	public static int enemy1_lapCount;

	[NonSerialized]
	public static int enemy2_lapCount;

	[NonSerialized]
	public static int enemy3_lapCount;

	[NonSerialized]
	public static int enemy4_lapCount;

	[NonSerialized]
	public static int enemy5_lapCount;

	/// <summary>
	/// Lap offset added to the checkpoint index to form a progress score. manageCarLaps sets it to
	/// 1200 per completed lap.
	/// </summary>
	public int player_lapCountCheck;

	public int enemy1_lapCountCheck;

	public int enemy2_lapCountCheck;

	public int enemy3_lapCountCheck;

	public int enemy4_lapCountCheck;

	public int enemy5_lapCountCheck;

	[NonSerialized]
	public static int player_checkPoint;

	[NonSerialized]
	public static int enemy1_checkPoint;

	[NonSerialized]
	public static int enemy2_checkPoint;

	[NonSerialized]
	public static int enemy3_checkPoint;

	[NonSerialized]
	public static int enemy4_checkPoint;

	[NonSerialized]
	public static int enemy5_checkPoint;

	/// <summary>
	/// The player's progress score, compared against positionArray each frame.
	/// </summary>
	public int player_Postion;

	public int enemy1_Postion;

	public int enemy2_Postion;

	public int enemy3_Postion;

	public int enemy4_Postion;

	public int enemy5_Postion;

	private string positionText;

	private string lapText;

	private string wrongWayText;

	public GUIStyle randomTextStyle;

	public GUIStyle speedTextStyle;

	public virtual void Start()
	{
		player_lapCount = 0;
		enemy1_lapCount = 0;
		enemy2_lapCount = 0;
		enemy3_lapCount = 0;
		enemy4_lapCount = 0;
		enemy5_lapCount = 0;
		player_lapCountCheck = 0;
		enemy1_lapCountCheck = 0;
		enemy2_lapCountCheck = 0;
		enemy3_lapCountCheck = 0;
		enemy4_lapCountCheck = 0;
		enemy5_lapCountCheck = 0;
		player_checkPoint = 0;
		enemy1_checkPoint = 0;
		enemy2_checkPoint = 0;
		enemy3_checkPoint = 0;
		enemy4_checkPoint = 0;
		enemy5_checkPoint = 0;
		player_Postion = 0;
		enemy1_Postion = 0;
		enemy2_Postion = 0;
		enemy3_Postion = 0;
		enemy4_Postion = 0;
		enemy5_Postion = 0;
		// SelectedPlayerCar is stored 1-based, so a stored 1 picks element 0.
		playerCarArray[PlayerPrefs.GetInt("SelectedPlayerCar") - 1].SetActive(true);
		GameObject.Find("Enemy_AICar01").GetComponent("AI_Script1").SendMessage("getPlayerCar", playerCarArray[PlayerPrefs.GetInt("SelectedPlayerCar") - 1]);
		GameObject.Find("Enemy_AICar02").GetComponent("AI_Script").SendMessage("getPlayerCar", playerCarArray[PlayerPrefs.GetInt("SelectedPlayerCar") - 1]);
		GameObject.Find("Enemy_AICar03").GetComponent("AI_Script2").SendMessage("getPlayerCar", playerCarArray[PlayerPrefs.GetInt("SelectedPlayerCar") - 1]);
		GameObject.Find("Enemy_AICar04").GetComponent("AI_Script3").SendMessage("getPlayerCar", playerCarArray[PlayerPrefs.GetInt("SelectedPlayerCar") - 1]);
		GameObject.Find("Enemy_AICar05").GetComponent("AI_Script3").SendMessage("getPlayerCar", playerCarArray[PlayerPrefs.GetInt("SelectedPlayerCar") - 1]);
		// wrongWayIndication indexes this array by player_checkPoint - 1, so the array order must
		// match the checkpoint numbering.
		checkPointsArray = GameObject.FindGameObjectsWithTag("checkPoints");
		checkPointsArray = SortingGO_Script.SortArray(checkPointsArray);
	}

	public virtual void Update()
	{
		// manageCarLaps must run before displayPositions, or the scores would use the previous
		// frame's lap offsets.
		manageCarLaps();
		displayPositions();
		displayLaps();
		wrongWayIndication();
	}

	/// <summary>
	/// Maps each lap count from 0 to 4 onto an offset of 1200 per lap. A count outside that range
	/// matches no case and keeps the previous offset.
	/// </summary>
	public virtual void manageCarLaps()
	{
		switch (player_lapCount)
		{

			case 0: player_lapCountCheck = 0; break;

			case 1: player_lapCountCheck = 1200; break;

			case 2: player_lapCountCheck = 2400; break;

			case 3: player_lapCountCheck = 3600; break;

			case 4: player_lapCountCheck = 4800; break;
		}

		switch (enemy1_lapCount)
		{

			case 0: enemy1_lapCountCheck = 0; break;

			case 1: enemy1_lapCountCheck = 1200; break;

			case 2: enemy1_lapCountCheck = 2400; break;

			case 3: enemy1_lapCountCheck = 3600; break;

			case 4: enemy1_lapCountCheck = 4800; break;
		}

		switch (enemy2_lapCount)
		{

			case 0: enemy2_lapCountCheck = 0; break;

			case 1: enemy2_lapCountCheck = 1200; break;

			case 2: enemy2_lapCountCheck = 2400; break;

			case 3: enemy2_lapCountCheck = 3600; break;

			case 4: enemy2_lapCountCheck = 4800; break;
		}

		switch (enemy3_lapCount)
		{

			case 0: enemy3_lapCountCheck = 0; break;

			case 1: enemy3_lapCountCheck = 1200; break;

			case 2: enemy3_lapCountCheck = 2400; break;

			case 3: enemy3_lapCountCheck = 3600; break;

			case 4: enemy3_lapCountCheck = 4800; break;
		}

		switch (enemy4_lapCount)
		{

			case 0: enemy4_lapCountCheck = 0; break;

			case 1: enemy4_lapCountCheck = 1200; break;

			case 2: enemy4_lapCountCheck = 2400; break;

			case 3: enemy4_lapCountCheck = 3600; break;

			case 4: enemy4_lapCountCheck = 4800; break;
		}

		switch (enemy5_lapCount)
		{

			case 0: enemy5_lapCountCheck = 0; break;

			case 1: enemy5_lapCountCheck = 1200; break;

			case 2: enemy5_lapCountCheck = 2400; break;

			case 3: enemy5_lapCountCheck = 3600; break;

			case 4: enemy5_lapCountCheck = 4800; break;
		}
	}

	public virtual void displayLaps()
	{
		// The total after the slash is fixed at 2.
		lapText = player_lapCount + "/" + 2;
	}

	public virtual void displayPositions()
	{
		player_Postion = player_checkPoint + player_lapCountCheck;
		positionArray[0] = enemy1_checkPoint + enemy1_lapCountCheck;
		positionArray[1] = enemy2_checkPoint + enemy2_lapCountCheck;
		positionArray[2] = enemy3_checkPoint + enemy3_lapCountCheck;
		positionArray[3] = enemy4_checkPoint + enemy4_lapCountCheck;
		positionArray[4] = enemy5_checkPoint + enemy5_lapCountCheck;
		// The sort is ascending, so the reads below take the highest score first.
		positionArray.sort();
		int firstEnemyScore = (int)positionArray[4];
		int secondEnemyScore = (int)positionArray[3];
		int thirdEnemyScore = (int)positionArray[2];
		int fourthEnemyScore = (int)positionArray[1];
		int fifthEnemyScore = (int)positionArray[0];

		// Ranks the player with strict comparisons against the sorted enemy scores. Example:
		// enemies 5, 12, 30, 40 and 1210 with the player at 35 gives 35 < 40 and 35 > 30, so
		// "3/6". If the player's score equals an enemy's score, no branch fires, and both the text
		// and the PlayerPosition value keep their last values.
		if (player_Postion > firstEnemyScore)
		{
			positionText = "1/6";
			PlayerPrefs.SetInt("PlayerPosition", 1);
		}

		if (player_Postion < firstEnemyScore && player_Postion > secondEnemyScore)
		{
			positionText = "2/6";
			PlayerPrefs.SetInt("PlayerPosition", 2);
		}

		if (player_Postion < secondEnemyScore && player_Postion > thirdEnemyScore)
		{
			positionText = "3/6";
			PlayerPrefs.SetInt("PlayerPosition", 3);
		}

		if (player_Postion < thirdEnemyScore && player_Postion > fourthEnemyScore)
		{
			positionText = "4/6";
			PlayerPrefs.SetInt("PlayerPosition", 4);
		}

		if (player_Postion < fourthEnemyScore && player_Postion > fifthEnemyScore)
		{
			positionText = "5/6";
			PlayerPrefs.SetInt("PlayerPosition", 5);
		}

		if (player_Postion < fifthEnemyScore)
		{
			positionText = "6/6";
			PlayerPrefs.SetInt("PlayerPosition", 6);
		}
	}

	public virtual void wrongWayIndication()
	{
		// A negative dot product means the car faces more than 90° away from the forward direction
		// of the last checkpoint reached. A checkpoint exactly at right angles still counts as the
		// right way. Before the first checkpoint there is none to judge by, and the text stays empty.
		if (player_checkPoint > 0 && Vector3.Dot(checkPointsArray[player_checkPoint - 1].transform.forward, playerCarArray[PlayerPrefs.GetInt("SelectedPlayerCar") - 1].transform.forward) < 0)
		{
			wrongWayText = "Wrong Way";
		}

		else
		{
			wrongWayText = string.Empty;
		}
	}

	public virtual void OnGUI()
	{
		// Rects are laid out for 1024×768, and this scale stretches them to the real screen. For
		// example, a 2048×1536 screen gives a scale of 2 on both axes.
		scale.x = Screen.width / originalWidth;
		scale.y = Screen.height / originalHeight;
		scale.z = 1;
		// The previous GUI matrix is saved here and restored at the end, so other OnGUI drawing is
		// not scaled.
		var matrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
		GUI.skin = skin;
		// These font sizes are written onto the shared skin object, so other GUI code that uses
		// the same skin sees them too.
		GUI.skin.button.fontSize = 30;
		GUI.skin.label.fontSize = 40;
		GUI.Label(new Rect(380, 160, 300, 50), wrongWayText, randomTextStyle);
		// The wrong-way label is drawn even while paused. The position and lap labels are hidden
		// then.
		if (!PauseController_Script.paused)
		{
			GUI.Label(new Rect(90, 110, 100, 50), positionText, randomTextStyle);
			GUI.Label(new Rect(930, 188, 100, 50), lapText, randomTextStyle);
		}

		GUI.matrix = matrix;
	}
}
