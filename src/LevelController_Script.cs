/*
 * Draws the level selection screen. Start makes sure an unlock key exists for levels 2 to 4. Level
 * 1 always starts, while levels 2 to 4 start only when their key equals 1; a locked level opens a
 * popup that explains how to unlock it. Starting a level stores its number under "LevelNumer" and
 * loads the loading scene, which reads that number. While any popup is open, the level and back
 * buttons are not drawn, so the popup's close button is the only control that responds.
 */
using UnityEngine;

[System.Serializable]
public class LevelController_Script : MonoBehaviour {
	//new for scaling
	private float originalWidth = 1024.0f; 
	private float originalHeight = 768.0f;
	private Vector3 scale;
	
	public GUISkin skin ;
	
	public	Texture	lockLevelTexture;
	public	Texture	popUpBGTexture;
		
	private int  level1_Race = 3;
	private int  level2_Race = 3;
	private int  level3_Race = 3;
	private int  level4_Race = 1;
	
	private bool displayPopUp1 = false;
	private bool displayPopUp2 = false;
	private bool displayPopUp3 = false;
	
	public GUIStyle bgLayerStyle;
	public GUIStyle labelStyle;
	public GUIStyle levelButtonsStyle;
	public GUIStyle crossButtonStyle;
	public GUIStyle backButtonStyle;

	// Use this for initialization
	public virtual void Start() {
		// Missing keys are written as 0, so a level counts as locked until another scene sets its
		// key to 1.
		if(PlayerPrefs.HasKey("Level2Unlocked")){
			Debug.Log("hasKey");
		}else{
			PlayerPrefs.SetInt("Level2Unlocked", 0);
		}
		
		if(PlayerPrefs.HasKey("Level3Unlocked")){
			Debug.Log("hasKey");
		}else{
			PlayerPrefs.SetInt("Level3Unlocked", 0);
		}
		
		if(PlayerPrefs.HasKey("Level4Unlocked")){
			Debug.Log("hasKey");
		}else{
			PlayerPrefs.SetInt("Level4Unlocked", 0);
		}
		
		// The popups are always closed when the scene opens.
		displayPopUp1 = false;
		displayPopUp2 = false;
		displayPopUp3 = false;
	}
	
	// Update is called once per frame
	public virtual void  Update (){
	
	}
	
	public virtual void  OnGUI (){
		scale.x = Screen.width/originalWidth; // calculate hor scale
		scale.y = Screen.height/originalHeight; // calculate vert scale
		scale.z = 1;
	
		var mat = GUI.matrix; // save current matrix
		GUI.skin = skin;
		// substitute matrix - only scale is altered from standard
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale); 
		
		GUI.skin.label.fontSize = 30;
		
		GUI.Box(new Rect(0.0f, 0.0f, originalWidth, originalHeight),string.Empty, bgLayerStyle );
		// Skipping the buttons while a popup is open means clicks on the popup cannot start a
		// level underneath it.
		if(!displayPopUp1 && !displayPopUp2 && !displayPopUp3)
		{
			if (GUI.Button(new Rect(160.0f, 133.0f, 320.0f,220.0f),string.Empty, levelButtonsStyle  )) {
					// The loading scene reads this key to decide which gameplay scene to load.
					PlayerPrefs.SetInt("LevelNumer", 1);
		        	Application.LoadLevel("loadingScene");
		    }
		    
		    if (GUI.Button(new Rect(540.0f, 133.0f, 320.0f,220.0f),string.Empty, levelButtonsStyle  )) {
		    	// Only a value of exactly 1 unlocks the level; anything else opens that level's
		    	// popup.
		    	if(PlayerPrefs.GetInt("Level2Unlocked") == 1){
		    		PlayerPrefs.SetInt("LevelNumer", 2);
		        	Application.LoadLevel("loadingScene");
		    	}else{
		    		displayPopUp1 = true;
		    	}
		    }
		    
		    if (GUI.Button(new Rect(160.0f, 388.0f, 320.0f,220.0f),string.Empty, levelButtonsStyle  )) {
		    	if(PlayerPrefs.GetInt("Level3Unlocked") == 1){
		    		PlayerPrefs.SetInt("LevelNumer", 3);
		        	Application.LoadLevel("loadingScene");
		    	}else{
		    		displayPopUp2 = true;
		    	}
		    }
		    
		    if (GUI.Button(new Rect(540.0f, 388.0f, 320.0f,220.0f),string.Empty, levelButtonsStyle  )) {
		    	if(PlayerPrefs.GetInt("Level4Unlocked") == 1){
		    		PlayerPrefs.SetInt("LevelNumer", 4);
		        	Application.LoadLevel("loadingScene");
		    	}else{
		    		displayPopUp3 = true;
		    	}
		    }
		    
		    if(GUI.Button(new Rect(95.0f, 626.0f, 300.0f, 120.0f), string.Empty, backButtonStyle)){
		    	Application.LoadLevel("carGarageScene");
		    }
		}
		
		
		// Lock images are drawn after the buttons, so they sit on top of the locked buttons and
		// stay visible behind a popup.
		if(PlayerPrefs.GetInt("Level2Unlocked") == 0){
			GUI.DrawTexture(new Rect(540.0f, 113.0f, 320.0f, 260.0f), lockLevelTexture );
		}
		
		if(PlayerPrefs.GetInt("Level3Unlocked") == 0){
			GUI.DrawTexture(new Rect(162.0f, 370.0f, 320.0f, 260.0f), lockLevelTexture );
		}
		
		if(PlayerPrefs.GetInt("Level4Unlocked") == 0){
			GUI.DrawTexture(new Rect(540.0f, 370.0f, 320.0f, 260.0f), lockLevelTexture );
		}
		
		
		// Each popup is drawn last, over the buttons and locks, and its close button only clears
		// its own flag.
		if(displayPopUp1){
			
			GUI.DrawTexture(new Rect(0.0f, 180.0f, 1024.0f, 384.0f), popUpBGTexture );
			GUI.Label(new Rect(350.0f, 340.0f, 300.0f, 500.0f), "To Unlock:\nCross Finish Line atleast 3rd in Level 1", labelStyle);
			
		    if (GUI.Button(new Rect(795.0f, 265.0f, 68f, 68f),string.Empty, crossButtonStyle  )) {
		        	displayPopUp1 = false;
		    }
		}
		
		if(displayPopUp2){
		
			GUI.DrawTexture(new Rect(0.0f, 180.0f, 1024.0f, 384.0f), popUpBGTexture );
			GUI.Label(new Rect(350.0f, 340.0f, 300.0f, 500.0f), "To Unlock:\nCross Finish Line atleast 2nd in Level 2", labelStyle);
			
		    if (GUI.Button(new Rect(795.0f, 265.0f, 68f, 68f),string.Empty, crossButtonStyle  )) {
		        	displayPopUp2 = false;
		    }
		}
		
		if(displayPopUp3){
		
			GUI.DrawTexture(new Rect(0.0f, 180.0f, 1024.0f, 384.0f), popUpBGTexture );
			GUI.Label(new Rect(350.0f, 340.0f, 300.0f, 500.0f), "To Unlock:\nCross Finish Line 1st in Level 3", labelStyle);
			
		    if (GUI.Button(new Rect(795.0f, 265.0f, 68f, 68f),string.Empty, crossButtonStyle  )) {
		        	displayPopUp3 = false;
		    }
		}
		
		GUI.matrix = mat;
	}
}
