/*
 * Draws the settings screen in 1024×768 layout space and lets the player step the music and
 * effects volume up or down. Each bar's pixel width, from 0 to 300 in steps of 30, is the stored
 * setting. Start loads it from PlayerPrefs, a step method changes it, and it is saved right after
 * each click. The matching message then goes to the startup sound controller. The back button
 * returns to mainMenuScene.
 */
using System;
using UnityEngine;

[Serializable]
public class settingSoundVolumeController_Script : MonoBehaviour
{
	private float originalWidth = 1024f;

	private float originalHeight = 768f;

	private Vector3 scale;

	public GUISkin skin;

	public StartUpSoundController_Script startUpSoundController;

	public Texture progressBarTexture;

	public Texture settingsTexture;

	public Texture progressBarBGTexture;

	/// <summary>
	/// The fill width in pixels doubles as the volume level, with 300 meaning a full bar.
	/// </summary>
	public int progressBarWidth_Sound = 300;

	public int progressBarWidth_FX = 300;

	public GUIStyle bgLayerStyle;

	public GUIStyle plusButtonStyle;

	public GUIStyle minusButtonStyle;

	public GUIStyle backButtonStyle;

	public GUIStyle musicLabelStyle;

	public GUIStyle fxLabelStyle;

	public virtual void Start()
	{
		// With no stored key, music starts at 30 but effects start at 300.
		if (PlayerPrefs.HasKey("progressBarWidth_Sound"))
		{
			progressBarWidth_Sound = PlayerPrefs.GetInt("progressBarWidth_Sound");
		}

		else
		{
			progressBarWidth_Sound = 30;
		}

		if (PlayerPrefs.HasKey("progressBarWidth_FX"))
		{
			progressBarWidth_FX = PlayerPrefs.GetInt("progressBarWidth_FX");
		}

		else
		{
			progressBarWidth_FX = 300;
		}

		// All button handlers send messages to this object, so one must exist in the scene before
		// any click.
		startUpSoundController = (StartUpSoundController_Script)FindObjectOfType(typeof(StartUpSoundController_Script));
	}

	public virtual void OnGUI()
	{
		scale.x = Screen.width / originalWidth;
		scale.y = Screen.height / originalHeight;
		scale.z = 1;
		var matrix = GUI.matrix;
		GUI.skin = skin;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
		GUI.skin.label.fontSize = 30;
		GUI.Box(new Rect(0, 0, originalWidth, originalHeight), string.Empty, bgLayerStyle);
		GUI.DrawTexture(new Rect(650, 90, 272, 30), settingsTexture);
		// The click sound is requested before the scene load begins.
		if (GUI.Button(new Rect(130, 530, 300, 120), string.Empty, backButtonStyle))
		{
			startUpSoundController.SendMessage("playButtonSound");
			Application.LoadLevel("mainMenuScene");
		}

		// The background is always drawn at the full 300 width. The fill is drawn over it at the
		// current width.
		GUI.DrawTexture(new Rect(500, 220, 300, 27), progressBarBGTexture);
		GUI.DrawTexture(new Rect(500, 220, progressBarWidth_Sound, 27), progressBarTexture);
		if (GUI.Button(new Rect(800, 202, 52, 60), string.Empty, plusButtonStyle))
		{
			startUpSoundController.SendMessage("playButtonSound");
			soundProgressInc();
			// Saving right after the step keeps the stored value equal to the drawn bar. The
			// volume message is sent whether or not the step changed the width.
			PlayerPrefs.SetInt("progressBarWidth_Sound", progressBarWidth_Sound);
			startUpSoundController.SendMessage("soundVolumeInc");
		}

		if (GUI.Button(new Rect(448, 202, 52, 60), string.Empty, minusButtonStyle))
		{
			startUpSoundController.SendMessage("playButtonSound");
			soundProgressDec();
			PlayerPrefs.SetInt("progressBarWidth_Sound", progressBarWidth_Sound);
			startUpSoundController.SendMessage("soundVolumeDec");
		}

		GUI.DrawTexture(new Rect(500, 335, 300, 27), progressBarBGTexture);
		GUI.DrawTexture(new Rect(500, 335, progressBarWidth_FX, 27), progressBarTexture);
		if (GUI.Button(new Rect(800, 317, 52, 60), string.Empty, plusButtonStyle))
		{
			startUpSoundController.SendMessage("playButtonSound");
			FXProgressInc();
			PlayerPrefs.SetInt("progressBarWidth_FX", progressBarWidth_FX);
			startUpSoundController.SendMessage("FXVolumeInc");
		}

		if (GUI.Button(new Rect(448, 317, 52, 60), string.Empty, minusButtonStyle))
		{
			startUpSoundController.SendMessage("playButtonSound");
			FXProgressDec();
			PlayerPrefs.SetInt("progressBarWidth_FX", progressBarWidth_FX);
			startUpSoundController.SendMessage("FXVolumeDec");
		}

		GUI.Label(new Rect(615, 170, 200, 200), "MUSIC", musicLabelStyle);
		GUI.Label(new Rect(575, 285, 200, 200), "SOUNDS FX", fxLabelStyle);
		GUI.matrix = matrix;
	}

	/// <summary>
	/// Adds 30 only below 300. Example: 270 becomes 300, and a further click leaves 300 as it is.
	/// </summary>
	public virtual void soundProgressInc()
	{
		if (progressBarWidth_Sound < 300)
		{
			progressBarWidth_Sound += 30;
		}
	}

	/// <summary>
	/// Subtracts 30 only above 0. Example: 30 becomes 0, and a further click leaves 0 as it is.
	/// </summary>
	public virtual void soundProgressDec()
	{
		if (progressBarWidth_Sound > 0)
		{
			progressBarWidth_Sound -= 30;
		}
	}

	public virtual void FXProgressInc()
	{
		if (progressBarWidth_FX < 300)
		{
			progressBarWidth_FX += 30;
		}
	}

	public virtual void FXProgressDec()
	{
		if (progressBarWidth_FX > 0)
		{
			progressBarWidth_FX -= 30;
		}
	}
}
