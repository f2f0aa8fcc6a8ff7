/*
 * Plays the race's sounds: it switches the music to the gameplay track, then loops the engine
 * sound and a second car sound, whose volumes follow EVolume and LVolume every frame (the pause
 * sets both to zero and restores the engine's).
 */
using System;
using UnityEngine;

[Serializable]
public class SoundController_Script : MonoBehaviour
{
	public AudioClip engineSound_Clip;

	public AudioClip carSound_Clip;

	private AudioSource engineSound;

	private AudioSource carSound;

	[NonSerialized]
	public static float EVolume;

	[NonSerialized]
	public static float LVolume;

	public virtual void Start()
	{
		StartUpSoundController_Script startUpSoundController = (StartUpSoundController_Script)FindObjectOfType(typeof(StartUpSoundController_Script));
		startUpSoundController.SendMessage("setGamePlayBGMusic");
		EVolume = StartUpSoundController_Script.buttonSound.volume;
		LVolume = 0;
		engineSound = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		engineSound.clip = engineSound_Clip;
		engineSound.loop = true;
		engineSound.volume = EVolume;
		engineSound.Play();
		carSound = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		carSound.clip = carSound_Clip;
		carSound.loop = true;
		carSound.volume = LVolume;
		carSound.Play();
	}

	public virtual void Update()
	{
		engineSound.volume = EVolume;
		carSound.volume = LVolume;
	}
}
