using UnityEngine;

[System.Serializable]
public class MoreGamesController_Script : MonoBehaviour {
	//new for scaling
	private float originalWidth = 1024.0f; 
	private float originalHeight = 768.0f;
	private Vector3 scale;
	
	public GUISkin 	skin ;
	
	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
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
		
		if (GUI.Button(new Rect(100.0f, originalHeight - 120, 100.0f, 100.0f), "Back")) {
			Application.LoadLevel("mainMenuScene");
		}
		
		GUI.matrix = mat;
	}
}
