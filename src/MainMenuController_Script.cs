/*
 * Shows the main menu scaled from 1024x768, with Play leading to the garage, a store page button
 * and Settings. When the static isFromGamePlay flag is set, Start switches back to the menu music
 * once and clears the flag. Escape quits the application.
 */
using UnityEngine;

[System.Serializable]
public class MainMenuController_Script : MonoBehaviour {
	//new for scaling
	private float originalWidth = 1024.0f; 
	private float originalHeight = 768.0f;
	private Vector3 scale;
	
	public GUISkin 	skin ;
	
	public StartUpSoundController_Script startUpSoundController;
	public static bool isFromGamePlay = false;
	
	public GUIStyle bgLayerStyle;
	public GUIStyle playButtonSyle;
	public GUIStyle moreGamesButtonSyle;
	public GUIStyle settingsButtonSyle;
	
	public Texture 	logoStype;
	
	// Use this for initialization
	public virtual void Start () {
		startUpSoundController = (StartUpSoundController_Script)FindObjectOfType(typeof(StartUpSoundController_Script));
		// Clearing the flag here means the music switch happens only on the first menu load after
		// gameplay.
		if(isFromGamePlay){
			startUpSoundController.SendMessage("setMenuBGMusic");
			isFromGamePlay = false;
		}
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		// On Android, Escape is also the system back key.
		if(Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
	}
	
	public virtual void  OnGUI (){
		// The same scaling is used by the other menus, so positions below are in 1024x768 units.
		scale.x = Screen.width/originalWidth; // calculate hor scale
		scale.y = Screen.height/originalHeight; // calculate vert scale
		scale.z = 1;
	
		var mat = GUI.matrix; // save current matrix
		GUI.skin = skin;
		// substitute matrix - only scale is altered from standard
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale); 
		
		GUI.skin.label.fontSize = 30;
		
		GUI.Box(new Rect(0.0f, 0.0f, originalWidth, originalHeight),string.Empty, bgLayerStyle);
		
		GUI.DrawTexture(new Rect(500.0f, 570.0f, 534.0f, 170.0f), logoStype );
		
		if (GUI.Button(new Rect(100.0f, 250.0f, 300.0f, 120.0f), string.Empty, playButtonSyle )) {
			startUpSoundController.SendMessage("playButtonSound");
        	Application.LoadLevel("carGarageScene");
    	}
		
    	if (GUI.Button(new Rect(150.0f, 400.0f, 300.0f, 120.0f), string.Empty, moreGamesButtonSyle )) {
				startUpSoundController.SendMessage("playButtonSound");
		        // This opens the store page in the external browser or store app, and the game
		        // keeps running.
		        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Developer&hl=en");
		}
    	
    	if (GUI.Button(new Rect(200.0f, 550.0f, 300.0f, 120.0f), string.Empty, settingsButtonSyle )) {
			startUpSoundController.SendMessage("playButtonSound");
        	Application.LoadLevel("settingsSoundMenu");
    	}

		GUI.matrix = mat;
	}
}
