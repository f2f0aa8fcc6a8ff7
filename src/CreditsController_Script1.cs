/*
 * Shows a single Back button that returns to the main menu scene.
 */
using System;
using UnityEngine;
[Serializable]
public class CreditsController_Script1 : MonoBehaviour
{
	private float originalWidth = 1024f;

	private float originalHeight = 768f;

	private Vector3 scale;

	public GUISkin skin;

	public void Start()
	{
	}

	public void Update()
	{
	}

	public void OnGUI()
	{
		// The GUI is laid out in a 1024 by 768 space and scaled to the screen, so at 2048 by 1536
		// the scale is 2; the saved matrix is restored after drawing.
		scale.x = Screen.width / originalWidth;
		scale.y = Screen.height / originalHeight;
		scale.z = 1;
		Matrix4x4 svMat = GUI.matrix;
		GUI.skin = skin;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
		GUI.skin.label.fontSize = 30;
		if (GUI.Button(new Rect(100f, originalHeight - 120f, 100f, 100f), "Back"))
		{
			Application.LoadLevel("mainMenuScene");
		}
		GUI.matrix = svMat;
		// restore matrix before returning
	}
}
