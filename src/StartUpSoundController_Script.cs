/*
 * Adds a background-music and a button-sound AudioSource to this object at startup, restores their
 * saved volumes from PlayerPrefs, then loads the main menu scene. The object survives scene loads,
 * so later callers switch the music track and step the two volumes through it, and each volume
 * step is written back to PlayerPrefs. The button source is static, so it can be reached without a
 * reference to this component.
 */
using UnityEngine;

[System.Serializable]
public class StartUpSoundController_Script : MonoBehaviour
{
    public AudioClip bgMusic_MenuClip;
    public AudioClip bgMusic_GamePlayClip;
    public AudioClip buttonSound_Clip;
    public AudioSource bgMusic;
    [System.NonSerialized]
    public static AudioSource buttonSound;

    public virtual void Start()
    {
        bgMusic = (AudioSource) gameObject.AddComponent(typeof (AudioSource));
        bgMusic.loop = true;
        bgMusic.clip = bgMusic_MenuClip;
        bgMusic.volume = 0.025f;
        bgMusic.Play();

        buttonSound = (AudioSource) gameObject.AddComponent(typeof (AudioSource));
        buttonSound.clip = buttonSound_Clip;
        buttonSound.volume = 0.5f;

        // Keeps both added AudioSources alive across the scene change that loadMainMenu starts.
        DontDestroyOnLoad(gameObject);

        // A saved value replaces the 0.025 default set above, and the music is already playing, so
        // the change is heard at once.
        if (PlayerPrefs.HasKey("soundVolume"))
            bgMusic.volume = PlayerPrefs.GetFloat("soundVolume");
        else
            bgMusic.volume = 0.025f;

        if (PlayerPrefs.HasKey("FXVolume"))
            buttonSound.volume = PlayerPrefs.GetFloat("FXVolume");
        else
            buttonSound.volume = 0.5f;

        loadMainMenu();
    }

    public virtual void loadMainMenu()
    {
        Application.LoadLevel("mainMenuScene");
    }

    public virtual void setGamePlayBGMusic()
    {
        bgMusic.Stop();
        bgMusic.clip = bgMusic_GamePlayClip;
        bgMusic.Play();
    }

    public virtual void setMenuBGMusic()
    {
        bgMusic.Stop();
        bgMusic.clip = bgMusic_MenuClip;
        bgMusic.Play();
    }

    public virtual void soundVolumeInc()
    {
        // Music volume moves in 0.025 steps up to a 0.25 cap, e.g. 0.225 becomes 0.25 and later
        // calls return early.
        if (bgMusic.volume >= 0.25f)
            return;
        bgMusic.volume = bgMusic.volume + 0.025f;
        PlayerPrefs.SetFloat("soundVolume", bgMusic.volume);
    }

    public virtual void soundVolumeDec()
    {
        // Unity clamps AudioSource.volume to the 0 to 1 range, so a step below zero stores 0.
        if (bgMusic.volume <= 0)
            return;
        bgMusic.volume = bgMusic.volume - 0.025f;
        PlayerPrefs.SetFloat("soundVolume", bgMusic.volume);
    }

    public virtual void FXVolumeInc()
    {
        // FX volume moves in 0.05 steps between 0 and the 0.5 cap.
        if (buttonSound.volume >= 0.5f)
            return;
        buttonSound.volume = buttonSound.volume + 0.05f;
        PlayerPrefs.SetFloat("FXVolume", buttonSound.volume);
    }

    public virtual void FXVolumeDec()
    {
        if (buttonSound.volume <= 0)
            return;
        buttonSound.volume = buttonSound.volume - 0.05f;
        PlayerPrefs.SetFloat("FXVolume", buttonSound.volume);
    }

    public virtual void playButtonSound()
    {
        // PlayOneShot lets quick repeated clicks overlap instead of restarting the clip.
        buttonSound.PlayOneShot(buttonSound_Clip);
    }
}
