/*
 * Runs the garage's car picker with immediate-mode buttons drawn in a 1024x768 space scaled to the
 * screen. Next or previous activates the neighbouring car and turns the first target into a
 * trigger so that car can drive through. Static flags set by the two target collision scripts
 * control the rest. Reaching the second target makes the target solid again, hides the car that
 * was replaced and saves the choice. Reaching the first target freezes the car and enables the
 * arrows again. Race and Back unfreeze the car before leaving the scene, because statics survive
 * scene loads.
 */
using UnityEngine;

[System.Serializable]
public class GarageController_Script : MonoBehaviour {
	//new for scaling
	private float originalWidth = 1024.0f;
	private float originalHeight = 768.0f;
	private Vector3 scale;
	
	public GUISkin 	skin ;
	
	/// <summary>
	/// The selection is 1-based, from 1 to 6, so the car shown is the array element at
	/// carsButtonCounter - 1.
	/// </summary>
	private int 	carsButtonCounter = 1;
	// Add all the cars in this array
	public GameObject[]	grageCarsArray;
	public GameObject[]	targetArray;
	
	private bool isNext;
	/// <summary>
	/// When false, arrow presses play a sound but change nothing, which stops a second switch while
	/// a car is still driving.
	/// </summary>
	public static bool isNotDisableFunction = false;
	
	public StartUpSoundController_Script startUpSoundController;
	
	public GUIStyle nextButtonStyle;
	public GUIStyle previousButtonStyle;
	public GUIStyle backButtonStyle;
	public GUIStyle raceButtonStyle;

	// Use this for initialization
	public virtual void  Start (){
		// A saved selection brings back the car from the last visit; otherwise the first car is
		// shown.
		if(PlayerPrefs.HasKey("SelectedPlayerCar")){
			carsButtonCounter = PlayerPrefs.GetInt("SelectedPlayerCar");
			grageCarsArray[carsButtonCounter-1].SetActive(true);		
		}else{
			carsButtonCounter = 1;
			grageCarsArray[carsButtonCounter-1].SetActive(true);
		}
		
		// The sound controller is found at run time, and buttons reach it through SendMessage.
		startUpSoundController = (StartUpSoundController_Script)FindObjectOfType(typeof(StartUpSoundController_Script));
		
		// Both statics are reset because values left from an earlier visit to this scene would
		// still be set.
		isNotDisableFunction = false;
		GarageTarget2Controller_Script1.setTriggerOFF = false;
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		// This block runs every frame while the flag is set, until the next arrow press clears it.
		if(GarageTarget2Controller_Script1.setTriggerOFF){
			targetArray[0].collider.isTrigger = false;
			if(isNext){
				// After Next, the counter has already gone up, so counter - 2 is the car that was
				// left. For example, going from 3 to 4 resets and hides index 2.
				grageCarsArray[carsButtonCounter-2].transform.localPosition = new Vector3(-29.47121f, -11.43495f, -79.96838f);
				grageCarsArray[carsButtonCounter-2].SetActive(false);
				PlayerPrefs.SetInt("SelectedPlayerCar", carsButtonCounter);
			}else{
				// After Previous, the counter has already gone down, so the old car's index equals
				// the counter. For example, going from 3 to 2 hides index 2.
				grageCarsArray[carsButtonCounter].transform.localPosition =  new Vector3(-29.47121f, -11.43495f, -79.96838f);
				grageCarsArray[carsButtonCounter].SetActive(false);
				PlayerPrefs.SetInt("SelectedPlayerCar", carsButtonCounter);
			}
		}
	}
	
	public virtual void  OnGUI (){
		// On a 2048x1536 screen both scales are 2, so the Race button at (700, 632) is drawn at
		// (1400, 1264).
		scale.x = Screen.width/originalWidth; // calculate hor scale
		scale.y = Screen.height/originalHeight; // calculate vert scale
		scale.z = 1;
	
		var mat = GUI.matrix; // save current matrix
		// substitute matrix - only scale is altered from standard
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale); 
		GUI.skin = skin;

		GUI.skin.button.fontSize = 30;

		// Race saves the current choice before loading the level selection.
		if (GUI.Button(new Rect(700.0f,632.0f,452.0f,96.0f), string.Empty, raceButtonStyle)) {
			PlayerPrefs.SetInt("SelectedPlayerCar", carsButtonCounter );// level/lobby controller class can use this variable
			
			startUpSoundController.SendMessage("playButtonSound");
			
			// This clears the freeze so the next scene's car is not locked by the leftover static.
			GarageCar_Script.freezeCar = false;
			Application.LoadLevel("levelScene");
		}
		
		if (GUI.Button(new Rect(0.0f,632.0f,452.0f,96.0f), string.Empty, backButtonStyle)) {

			startUpSoundController.SendMessage("playButtonSound");
			
			GarageCar_Script.freezeCar = false;
			Application.LoadLevel("mainMenuScene");
		}
		
		// The Next arrow is hidden on the last car and the Previous arrow on the first car, so the
		// counter stays within 1 to 6.
		if(carsButtonCounter < 6){
			if (GUI.Button(new Rect(920.0f,320.0f,74.0f,108.0f), string.Empty, nextButtonStyle)) {
				startUpSoundController.SendMessage("playButtonSound");
				
				if(carsButtonCounter < 6 && isNotDisableFunction){
					switch(carsButtonCounter){
						case 1:
							GarageCar_Script.freezeCar = false;
							GarageTarget2Controller_Script1.setTriggerOFF = false;
							targetArray[0].collider.isTrigger = true;
							// This activates the car after the one shown, at index counter, and
							// only then increments the counter.
							grageCarsArray[carsButtonCounter].SetActive(true);
							isNext = true;
							// Further presses stay blocked until the first target reports a
							// collision.
							isNotDisableFunction = false;
							carsButtonCounter = carsButtonCounter + 1;
						break;
						
						case 2:
							GarageCar_Script.freezeCar = false;
							GarageTarget2Controller_Script1.setTriggerOFF = false;
							targetArray[0].collider.isTrigger = true;
							grageCarsArray[carsButtonCounter].SetActive(true);
							isNext = true;
							isNotDisableFunction = false;
							carsButtonCounter = carsButtonCounter + 1;
						break;
						
						case 3:
							GarageCar_Script.freezeCar = false;
							GarageTarget2Controller_Script1.setTriggerOFF = false;
							targetArray[0].collider.isTrigger = true;
							grageCarsArray[carsButtonCounter].SetActive(true);
							isNext = true;
							isNotDisableFunction = false;
							carsButtonCounter = carsButtonCounter + 1;
						break;
						
						case 4:
							GarageCar_Script.freezeCar = false;
							GarageTarget2Controller_Script1.setTriggerOFF = false;
							targetArray[0].collider.isTrigger = true;
							grageCarsArray[carsButtonCounter].SetActive(true);
							isNext = true;
							isNotDisableFunction = false;
							carsButtonCounter = carsButtonCounter + 1;
						break;
						
						case 5:
							GarageCar_Script.freezeCar = false;
							GarageTarget2Controller_Script1.setTriggerOFF = false;
							targetArray[0].collider.isTrigger = true;
							grageCarsArray[carsButtonCounter].SetActive(true);
							isNext = true;
							isNotDisableFunction = false;
							carsButtonCounter = carsButtonCounter + 1;
						break;
						
						case 6:
							GarageCar_Script.freezeCar = false;
							GarageTarget2Controller_Script1.setTriggerOFF = false;
							targetArray[0].collider.isTrigger = true;
							grageCarsArray[carsButtonCounter].SetActive(true);
							isNext = true;
							isNotDisableFunction = false;
							carsButtonCounter = carsButtonCounter + 1;
						break;
						
					}//end of the switch statement
				}
			}
		}
		
		
		if(carsButtonCounter > 1){
			if (GUI.Button(new Rect(30.0f,320.0f,74.0f,108.0f), string.Empty, previousButtonStyle)) {
				startUpSoundController.SendMessage("playButtonSound");
				
				if(carsButtonCounter > 1 && isNotDisableFunction){
					switch(carsButtonCounter){
						case 2:
							GarageCar_Script.freezeCar = false;
							GarageTarget2Controller_Script1.setTriggerOFF = false;
							targetArray[0].collider.isTrigger = true;
							// Index counter - 2 is the car before the one shown.
							grageCarsArray[carsButtonCounter - 2].SetActive(true);
							isNext = false;
							isNotDisableFunction = false;
							carsButtonCounter = carsButtonCounter - 1;
						break;
						
						case 3:
							GarageCar_Script.freezeCar = false;
							GarageTarget2Controller_Script1.setTriggerOFF = false;
							targetArray[0].collider.isTrigger = true;
							grageCarsArray[carsButtonCounter - 2].SetActive(true);
							isNext = false;
							isNotDisableFunction = false;
							carsButtonCounter = carsButtonCounter - 1;
						break;
						
						case 4:
							GarageCar_Script.freezeCar = false;
							GarageTarget2Controller_Script1.setTriggerOFF = false;
							targetArray[0].collider.isTrigger = true;
							grageCarsArray[carsButtonCounter - 2].SetActive(true);
							isNext = false;
							isNotDisableFunction = false;
							carsButtonCounter = carsButtonCounter - 1;
						break;
						
						case 5:
							GarageCar_Script.freezeCar = false;
							GarageTarget2Controller_Script1.setTriggerOFF = false;
							targetArray[0].collider.isTrigger = true;
							grageCarsArray[carsButtonCounter - 2].SetActive(true);
							isNext = false;
							isNotDisableFunction = false;
							carsButtonCounter = carsButtonCounter - 1;
						break;
						
						case 6:
							GarageCar_Script.freezeCar = false;
							GarageTarget2Controller_Script1.setTriggerOFF = false;
							targetArray[0].collider.isTrigger = true;
							grageCarsArray[carsButtonCounter - 2].SetActive(true);
							isNext = false;
							isNotDisableFunction = false;
							carsButtonCounter = carsButtonCounter - 1;
						break;
					}
				}
			}
		}
		
		// Restoring the matrix keeps the scaling from affecting other OnGUI callers.
		GUI.matrix = mat; // restore matrix before returning
	}
}
