/*
 * Draws an in-race pause button and a pause overlay with IMGUI, laid out on a fixed 1024x768
 * canvas that is scaled to the screen. Pressing pause sets the static paused flag, disables car
 * controls and zeroes both sound volumes. On the next paused frame the interstitial is requested
 * once, while the ad object is still there, and time is held at zero. The menu buttons only set
 * flags, which later steps of the same OnGUI pass turn into restoring time, controls and volume,
 * removing the ad object and, for two of them, loading a scene.
 */
using System;
using UnityEngine;

[Serializable]
public class PauseController_Script : MonoBehaviour
{
    public GUIStyle pauseButtonStyle;
    public GUIStyle bgLayerStyle;
    public GUIStyle resumeButtonSyle;
    public GUIStyle replayGamesButtonSyle;
    public GUIStyle mainMenuButtonSyle;
    public Texture logoTexture;
    public Texture pauseTexture;
    public bool resumed;
    public bool restarted;
    public bool called_mainMenu;
    public StartUpSoundController_Script startUpSoundController;
    /// <summary>
    /// Set when pausing and cleared after the first paused frame, so the interstitial is requested
    /// at most once per pause.
    /// </summary>
    private bool showLeadBolt;
    private float originalWidth;
    private float originalHeight;
    private Vector3 scale;
    public GUISkin skin;
    public GameObject adsObj;
    /// <summary>
    /// Being static, this outlives scene loads, so each new instance clears it in Start.
    /// </summary>
    [NonSerialized]
    public static bool paused;

    public PauseController_Script()
    {
        // This is the canvas that all the hard-coded rects assume, and OnGUI divides the screen
        // size by it.
        originalWidth = 1024f;
        originalHeight = 768f;
    }

    public virtual void Start()
    {
        this.startUpSoundController = (StartUpSoundController_Script) UnityEngine.Object.FindObjectOfType(typeof (StartUpSoundController_Script));
        PauseController_Script.paused = false;
        this.showLeadBolt = false;
    }

    public virtual void Update()
    {
    }

    public virtual void OnGUI()
    {
        // For example, a 2048x1536 screen gives a scale of (2, 2), so the pause button authored at
        // x 877 is drawn at x 1754.
        this.scale.x = Screen.width / this.originalWidth;
        this.scale.y = Screen.height / this.originalHeight;
        this.scale.z = 1f;
        // The caller's matrix is saved and restored at the end, so other GUI drawing isn't
        // affected by this scale.
        Matrix4x4 matrix = GUI.matrix;
        GUI.skin = this.skin;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, this.scale);
        GUI.skin.button.fontSize = 20;
        if (!PauseController_Script.paused)
        {
            // The pause button is not drawn while controls are disabled, so pausing is only
            // offered during normal driving.
            if (!PlayerCar_Script.disableControls && GUI.Button(new Rect(877f, 246f, 149f, 99f), string.Empty, this.pauseButtonStyle))
            {
                SoundController_Script.EVolume = 0f;
                SoundController_Script.LVolume = 0f;
                PauseController_Script.paused = true;
                PlayerCar_Script.disableControls = true;
                this.showLeadBolt = true;
            }
        }
        else
        {
            if (this.showLeadBolt)
            {
                if (this.adsObj)
                    this.adsObj.SendMessage("ShowInter");
                this.showLeadBolt = false;
            }
            // Time is reassigned on every paused frame, so it stays frozen even if other code
            // changes it meanwhile.
            Time.timeScale = 0f;
            GUI.Box(new Rect(0f, 0f, this.originalWidth, this.originalHeight), string.Empty, this.bgLayerStyle);
            GUI.DrawTexture(new Rect(700f, 75f, 202f, 100f), this.pauseTexture);
            GUI.DrawTexture(new Rect(150f, 500f, 534f, 170f), this.logoTexture);
            if (GUI.Button(new Rect(470f, 150f, 320f, 160f), string.Empty, this.resumeButtonSyle))
                this.resumed = true;
            if (GUI.Button(new Rect(500f, 250f, 320f, 160f), string.Empty, this.replayGamesButtonSyle))
                this.restarted = true;
            if (GUI.Button(new Rect(530f, 350f, 320f, 160f), string.Empty, this.mainMenuButtonSyle))
                this.called_mainMenu = true;
            // The three flags set by the buttons above are acted on here in the same pass.
            if (this.resumed)
            {
                Time.timeScale = 1f;
                PlayerCar_Script.disableControls = false;
                this.resumed = false;
                PauseController_Script.paused = false;
                // The first volume is restored to the button sound's level, while the second stays
                // at zero.
                SoundController_Script.EVolume = StartUpSoundController_Script.buttonSound.volume;
                SoundController_Script.LVolume = 0f;
                UnityEngine.Object.Destroy(GameObject.Find("LeadBoltAd"));
            }
            if (this.restarted)
            {
                Time.timeScale = 1f;
                PlayerCar_Script.disableControls = false;
                Application.LoadLevel("loadingScene");
                this.restarted = false;
                SoundController_Script.EVolume = StartUpSoundController_Script.buttonSound.volume;
                SoundController_Script.LVolume = 0f;
                UnityEngine.Object.Destroy(GameObject.Find("LeadBoltAd"));
            }
            if (this.called_mainMenu)
            {
                // This lets the main menu know that it was reached from a race.
                MainMenuController_Script.isFromGamePlay = true;
                Time.timeScale = 1f;
                PlayerCar_Script.disableControls = false;
                Application.LoadLevel("mainMenuScene");
                this.called_mainMenu = false;
                PauseController_Script.paused = false;
                SoundController_Script.EVolume = StartUpSoundController_Script.buttonSound.volume;
                SoundController_Script.LVolume = 0f;
                UnityEngine.Object.Destroy(GameObject.Find("LeadBoltAd"));
            }
        }
        GUI.matrix = matrix;
    }
}
