/*
 * Shows a full-screen GUI window with a back button, a title image and a vertically scrolling list
 * of game rows. Each row has an icon, a heading, detail text and a Download button that opens
 * textlink at the same index. IconGame, textHeading, textDetail and textlink are parallel arrays,
 * and numRows comes from IconGame, so the other arrays need at least that many entries. OnGUI
 * recomputes the window and list rects every frame, and Update reuses them to test single-finger
 * touches, dragging the list directly and, after a fling, letting it coast with falling speed. The
 * back button and the Android Escape key load mainMenuSceneName.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class MoreGames_Script : MonoBehaviour {
    public string mainMenuSceneName;
    public GUIStyle backButtonStyle;
    /// <summary>
    /// Row under a touch that began in the list and has not moved since; -1 means no row.
    /// </summary>
    private int selected = -1;
    /// <summary>
    /// Fling speed in pixels per second, taken from the last touch move; zero means the list is not
    /// coasting.
    /// </summary>
    private float scrollVelocity = 0;
    private float timeTouchPhaseEnded;
    private float previousDelta = 0;
    public Texture2D title;
    public Vector2 scrollPosition;
    public float inertiaDuration = 0.75f;
    public int numRows;
    public Vector2 rowSize;
    public Vector2 windowMargin;
    public Vector2 listMargin;
    private Rect windowRect;
    private Vector2 listSize;
    // The scroll view as DoWindow last drew it, for TouchToRowIndex.
    private Rect viewRect;
    internal int icon_size = 100;
    // Texture 2D icons 
    public Font fontHeading;
    public Font fontdetail;
    public Texture2D[] IconGame;
    public string[] textHeading;
    public string[] textDetail;
    public string[] textlink;
    public StartUpSoundController_Script startUpSoundController;
    
    public virtual void Start()
    {
        // A tenth of the longer screen side, for example 128 on 1280 by 720, which makes rows 133
        // high.
        icon_size = Screen.width <= Screen.height ? Screen.height / 10 : Screen.width / 10;
        rowSize.x = Screen.width - 50;
        rowSize.y = icon_size + 5;
        numRows = IconGame.GetLength(0);
        startUpSoundController = (StartUpSoundController_Script)FindObjectOfType(typeof(StartUpSoundController_Script));
    }
    
    public virtual void Update()
    {
        // With zero fingers or several, interaction ends and coasting runs. t is the time since
        // release divided by inertiaDuration, and the speed for this frame is lerped from
        // scrollVelocity toward zero.
        if (Input.touchCount != 1)
        {
            selected = -1;
            if (scrollVelocity != 0f)
            {
                // Example: with scrollVelocity 1000 and inertiaDuration 0.75, at 0.375 s after
                // release t is 0.5 and the list moves at 500 pixels per second. Lerp clamps t, so
                // the speed is zero from t 1 onward.
                float t = Time.time;
                t -= timeTouchPhaseEnded;
                t /= inertiaDuration;
                float frameVelocity = Mathf.Lerp(scrollVelocity, 0, t);
                scrollPosition.y += frameVelocity * Time.deltaTime;
                if (t >= 1)
                {
                    scrollVelocity = 0;
                }
            }
            return;
        }
        Touch touch = Input.touches[0];
        bool insideList = IsTouchInsideList(touch.position);
        // A press inside the list picks the row under the finger and stops any coasting.
        if (touch.phase == TouchPhase.Began && insideList)
        {
            selected = TouchToRowIndex(touch.position);
            previousDelta = 0;
            scrollVelocity = 0;
            return;
        }
        if (touch.phase == TouchPhase.Canceled || !insideList)
        {
            selected = -1;
            previousDelta = 0;
            return;
        }
        // Dragging cancels the pick, so a scroll is not read as a tap. scrollPosition follows the
        // finger's y movement.
        if (touch.phase == TouchPhase.Moved && insideList)
        {
            selected = -1;
            previousDelta = touch.deltaPosition.y;
            scrollPosition.y += touch.deltaPosition.y;
            return;
        }
        // A release while a row is still picked counts as a tap. Otherwise the last move's delta
        // divided by its duration becomes the fling speed.
        if (touch.phase == TouchPhase.Ended)
        {
            if (insideList)
            {
                if (selected > -1)
                {
                    Debug.Log("Player selected row " + selected);
                    return;
                }
                scrollVelocity = touch.deltaPosition.y / touch.deltaTime;
                timeTouchPhaseEnded = Time.time;
            }
        }
    }
    
    public virtual void OnGUI()
    {
        // Both rects are kept in fields because the touch tests in Update read them; Update sees
        // the values from the latest OnGUI pass.
        windowRect = new Rect(windowMargin.x, windowMargin.y, Screen.width - 2 * windowMargin.x, Screen.height - 2 * windowMargin.y);
        listSize = new Vector2(windowRect.width - 2 * listMargin.x, windowRect.height - 2 * listMargin.y);
        GUI.Window(0, windowRect, DoWindow, string.Empty);
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                Application.LoadLevel(mainMenuSceneName);
            }
        }
    }
    
    public virtual void DoWindow(int windowID)
    {
        // On screens under 768 pixels high, the back button is 15 percent of the screen height
        // instead of 11 percent.
        if (Screen.height < 768)
        {
            if (GUI.Button(new Rect(6, 2, Screen.width * 0.11f, Screen.height * 0.15f), string.Empty, backButtonStyle))
            {
                startUpSoundController.SendMessage("playButtonSound");
                Application.LoadLevel(mainMenuSceneName);
            }
        }
        else
        {
            if (GUI.Button(new Rect(6, 2, Screen.width * 0.11f, Screen.height * 0.11f), string.Empty, backButtonStyle))
            {
                startUpSoundController.SendMessage("playButtonSound");
                Application.LoadLevel(mainMenuSceneName);
            }
        }
        viewRect = new Rect(listMargin.x, listMargin.y, listSize.x + 6, listSize.y);
        // The list's offset and height are chosen from three screen-height bands: below 768, from
        // 768 to 1000, and above 1000.
        if (Screen.height < 768)
        {
            viewRect = new Rect(listMargin.x - 8, listMargin.y + 70, listSize.x + 6, listSize.y - 60);
        }
        else
        {
            if (Screen.height > 1000)
            {
                viewRect = new Rect(listMargin.x + 8, listMargin.y + 150, listSize.x + 6, listSize.y - 130);
            }
            else
            {
                viewRect = new Rect(listMargin.x - 5, listMargin.y + 80, listSize.x + 6, listSize.y - 80);
            }
        }
        GUI.DrawTexture(new Rect(Screen.width / 6.5f, 5, Screen.width * 0.65f, Screen.width * 0.09f), title, ScaleMode.ScaleToFit, true, 0);
        // The content height is numRows times the row height, and this sets how far the view can
        // scroll.
        Rect contentRect = new Rect(0, 0, rowSize.x, numRows * rowSize.y);
        // The returned position is written back so that the field matches what the scroll view
        // shows.
        scrollPosition = GUI.BeginScrollView(viewRect, scrollPosition, contentRect);
        Rect rowRect = new Rect(0, 0, rowSize.x, rowSize.y);
        GUI.skin.button.fontSize = (int)(icon_size / 4.8f);
        for (int i = 0; i < numRows; i++)
        {
            // Only rows that overlap the visible band, from scrollPosition.y to scrollPosition.y
            // plus the view height, are drawn, but rowRect still advances for every row.
            if (rowRect.yMax >= scrollPosition.y && rowRect.yMin <= scrollPosition.y + viewRect.height)
            {
                GUI.DrawTexture(new Rect(icon_size / 4, rowRect.y + icon_size / 8, icon_size, icon_size), IconGame[i], ScaleMode.ScaleToFit, true, 0);
                // The font and font size are set on the shared GUI.skin before each label:
                // headings use a quarter of icon_size and detail text a fifth.
                GUI.skin.label.fontSize = icon_size / 4;
                GUI.skin.label.font = fontHeading;
                GUI.Label(new Rect(icon_size + (icon_size / 4), rowRect.y + icon_size / 8, Screen.width - 4 * icon_size - 2 * listMargin.x, icon_size / 2), textHeading[i]);
                GUI.skin.label.fontSize = icon_size / 5;
                GUI.skin.label.font = fontdetail;
                GUI.Label(new Rect(icon_size + icon_size / 3, rowRect.y + icon_size / 2.5f, Screen.width - 3 * icon_size - 2 * listMargin.x, icon_size / 1.5f), textDetail[i]);
                if (GUI.Button(new Rect(Screen.width - 1.73f * icon_size - 2 * listMargin.x, rowRect.y + icon_size / 1.9f, icon_size * 1.2f, icon_size / 2), "Download"))
                {
                    Application.OpenURL(textlink[i]);
                }
            }
            rowRect.y += rowSize.y;
        }
        GUI.EndScrollView();
    }
    
    // END of GUI Scroll Area.
    public virtual int TouchToRowIndex(Vector2 touchPos)
    {
        // Turns a global touch position into a local mouse position. 
        // Can return indexes too high or too low, always check.
        int index = -1;
        // Touch y counts up from the screen bottom, so it is flipped to GUI space, shifted by the
        // scroll offset, the window margin and the top of the drawn scroll view, then divided by
        // the row height. Example: screen height 720, touch y 500, scroll 100, window margin 20,
        // view top 90 (list margin 20 plus 70), row height 133: 720-500+100-110 = 210, which
        // gives index 1.
        float localMouse_y = Screen.height - touchPos.y;
        localMouse_y += scrollPosition.y;
        localMouse_y -= windowMargin.y;
        localMouse_y -= viewRect.y;
        index = (int)(localMouse_y / rowSize.y);
        index = Mathf.Min(index, numRows);
        return index;
    }
    
    public virtual bool IsTouchInsideList(Vector2 touchPos)
    {
        // GUI rects count y down from the top, so the touch is flipped before the test. The list
        // rect is offset by the window position and the list margins and sized by listSize from
        // OnGUI.
        Vector2 flippedY = new Vector2(touchPos.x, Screen.height - touchPos.y);
        Rect listRect = new Rect(listMargin.x + windowRect.x, listMargin.y + windowRect.y, listSize.x, listSize.y);
        return listRect.Contains(flippedY);
    }
}
