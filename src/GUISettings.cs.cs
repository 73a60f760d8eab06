/*
 * Draws the settings screen with Unity's immediate-mode GUI and keeps every choice in public
 * static fields, so other scripts read them without a reference to this component. Each OnGUI pass
 * first fits a canvas widthLimit units wide to the screen. It then lays out difficulty, room,
 * toggles, volume sliders, a version download button and a row of twelve language flags around the
 * canvas centre, writing each selection straight back to its static. A language change, detected
 * against prevLang, starts one LanguageManager load coroutine.
 */
using System;
using UnityEngine;

public class GUISettingss : MonoBehaviour
{
    /// <summary>
    /// Running score. The touch controls lower it on wrong taps and floor it at 0; GameGUI shows it
    /// unless relaxMode is on.
    /// </summary>
    public static int score = 0;

    /// <summary>
    /// Difficulty index 0 to 2, set by three one-button grids below; GameGUI derives the round
    /// length from it.
    /// </summary>
    public static int selectionLevel = 0;
    public static int selectionRoom = 0;
    public static float volumeFX = 1f;
    public static float volumeBG = .5f;

    public static bool showInstructions = true;
    public static bool relaxMode = false;
    public static bool gamePad = false;
    /// <summary>
    /// Width of the virtual GUI canvas. Narrower screens and mobile builds scale everything by
    /// Screen.width / widthLimit, so a 640-pixel screen gives a factor of 0.5.
    /// </summary>
    public static int widthLimit = 1280;

    /// <summary>
    /// Chosen language index, 0 to 11, one per flag; GameGUI also uses it to pick a game-over
    /// image.
    /// </summary>
    public static int defaultLanguage = 0;
    public static string username = string.Empty;
    public static string langsVersions;
    public static bool fasterRender = false;
    public GUISkin skintop, skinmiddle, skinbottom;
    public GUISkin skinrest;

    /// <summary>
    /// Language seen on the previous GUI pass. Start seeds it so the stored language is not
    /// reloaded on the first frame.
    /// </summary>
    int prevLang;
    /// <summary>
    /// One skin per flag button; indices 0 to 11 are read, so it needs at least twelve entries.
    /// </summary>
    public GUISkin[] skinFlags;

    int maxwidth;
    int maxheight;

    public void Start()
    {
        prevLang = defaultLanguage;
    }

    void OnGUI()
    {
        maxwidth = Screen.width;
        maxheight = Screen.height;

        // At 640x480 with widthLimit 1280, the matrix scales by 0.5, maxwidth becomes 1280 and
        // maxheight 1280*480/640 = 960, so later rectangles are laid out in canvas units.
        if (Screen.width < widthLimit || PlayIntroSound.mobile)
        {
            GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.AngleAxis(0, new Vector3(0, 1, 0)), new Vector3(1f * Screen.width / widthLimit, 1f * Screen.width / widthLimit, 1f));
            maxwidth = widthLimit;
            maxheight = (widthLimit * Screen.height) / Screen.width;
        }

        int offset = 20;
        GUI.skin = skinrest;
        GUI.Label(new Rect(maxwidth / 2 - 450, maxheight / 2 - 160 + offset, 300, 40), LanguageManager.GetText("Difficulty"));

        GUI.skin = skintop;
        // Each grid holds a single button, so it acts as one radio option. The grid is passed
        // selectionLevel minus its own offset and returns that value unchanged unless clicked,
        // when it returns 0. With selectionLevel 2, the Intermediate grid gets 1 and returns 1,
        // which stays 2 after adding 1; clicking it returns 0, giving 1. Only the grid whose
        // offset matches the value shows as selected.
        selectionLevel = GUI.SelectionGrid(new Rect(maxwidth / 2 - 450, maxheight / 2 - 120 + offset, 160, 60), selectionLevel, new string[] { LanguageManager.GetText("Beginner"), }, 1);

        GUI.skin = skinmiddle;
        selectionLevel = 1 + GUI.SelectionGrid(new Rect(maxwidth / 2 - 450, maxheight / 2 - 60 + offset, 160, 60), selectionLevel - 1, new string[] { LanguageManager.GetText("Intermediate"), }, 1);

        GUI.skin = skinbottom;
        selectionLevel = 2 + GUI.SelectionGrid(new Rect(maxwidth / 2 - 450, maxheight / 2 - 0 + offset, 160, 60), selectionLevel - 2, new string[] { LanguageManager.GetText("Advanced"), }, 1);

        GUI.skin = skinrest;

        showInstructions = GUI.Toggle(new Rect(maxwidth / 2 - 210, maxheight / 2 - 140 + offset, 250, 60), showInstructions, LanguageManager.GetText("Show Instructions"));
        relaxMode = GUI.Toggle(new Rect(maxwidth / 2 - 210, maxheight / 2 - 70 + offset, 250, 60), relaxMode, LanguageManager.GetText("Relax Mode"));
        fasterRender = GUI.Toggle(new Rect(maxwidth / 2 - 210, maxheight / 2 - 0 + offset, 250, 60), fasterRender, LanguageManager.GetText("Faster Render"));

        GUI.skin = skinrest;
        GUI.Label(new Rect(maxwidth / 2 + 50, maxheight / 2 - 123 + offset, 200, 40), LanguageManager.GetText("Sounds Volume"));
        volumeFX = GUI.HorizontalSlider(new Rect(maxwidth / 2 + 50, maxheight / 2 - 83 + offset, 160, 40), volumeFX, 0, 1);

        GUI.Label(new Rect(maxwidth / 2 + 50, maxheight / 2 - 20 + offset, 200, 40), LanguageManager.GetText("Music Volume"));
        volumeBG = GUI.HorizontalSlider(new Rect(maxwidth / 2 + 50, maxheight / 2 + 20 + offset, 160, 40), volumeBG, 0, 1);

        GUI.Label(new Rect(maxwidth / 2 + 290, maxheight / 2 - 160 + offset, 300, 40), LanguageManager.GetText("Room"));

        GUI.skin = skintop;
        // Uses the same one-button radio pattern as difficulty, with offsets 0 and 1.
        selectionRoom = GUI.SelectionGrid(new Rect(maxwidth / 2 + 290, maxheight / 2 - 120 + offset, 160, 60), selectionRoom, new string[] { LanguageManager.GetText("Barn"), }, 1);

        GUI.skin = skinbottom;
        selectionRoom = 1 + GUI.SelectionGrid(new Rect(maxwidth / 2 + 290, maxheight / 2 - 60 + offset, 160, 60), selectionRoom - 1, new string[] { LanguageManager.GetText("Temple") }, 1);

        GUI.skin = skinrest;
        
        // The download button appears only when the published major version differs from the
        // running one, GUIAbout.unibill is false and the build is not mobile. A click opens the
        // archive for the current desktop platform, using xdg-open on Linux.
        if (PlayIntroSound.publmayorversion != PlayIntroSound.mayorversion)
        {
            if (!GUIAbout.unibill)
            {
                if (!PlayIntroSound.mobile)
                {
                     if (GUI.Button(new Rect(maxwidth / 2 - 130, maxheight - 140, 260, 60), LanguageManager.GetText("Download New Version")))
                    {
                        if (Application.platform == RuntimePlatform.OSXPlayer)
                            Application.OpenURL("http://www.downloads.example/Spotter/downloads/MacOSX/Spotter.zip");
                        if (Application.platform == RuntimePlatform.WindowsPlayer)
                            Application.OpenURL("http://www.downloads.example/Spotter/downloads/Windows/Spotter.zip");
                        if (Application.platform == RuntimePlatform.LinuxPlayer)
                            Boo.Lang.Builtins.shell("xdg-open", "http://www.downloads.example/Spotter/downloads/Linux/Spotter.zip");
                    }
               }
            }
        }

        // Twelve 60-unit flag buttons run along the bottom edge from maxwidth/2 - 360 to
        // maxwidth/2 + 300. They use the same offset trick, so clicking flag k sets
        // defaultLanguage to k.
        GUI.skin = skinFlags[0];
        defaultLanguage = GUI.SelectionGrid(new Rect(maxwidth / 2 - (60 * 6), maxheight - 60, 60, 60), defaultLanguage, new string[] { string.Empty }, 1);
        GUI.skin = skinFlags[1];
        defaultLanguage = 1 + GUI.SelectionGrid(new Rect(maxwidth / 2 - (60 * 5), maxheight - 60, 60, 60), defaultLanguage - 1, new string[] { string.Empty }, 1);
        GUI.skin = skinFlags[2];
        defaultLanguage = 2 + GUI.SelectionGrid(new Rect(maxwidth / 2 - (60 * 4), maxheight - 60, 60, 60), defaultLanguage - 2, new string[] { string.Empty }, 1);
        GUI.skin = skinFlags[3];
        defaultLanguage = 3 + GUI.SelectionGrid(new Rect(maxwidth / 2 - (60 * 3), maxheight - 60, 60, 60), defaultLanguage - 3, new string[] { string.Empty }, 1);
        GUI.skin = skinFlags[4];
        defaultLanguage = 4 + GUI.SelectionGrid(new Rect(maxwidth / 2 - (60 * 2), maxheight - 60, 60, 60), defaultLanguage - 4, new string[] { string.Empty }, 1);
        GUI.skin = skinFlags[5];
        defaultLanguage = 5 + GUI.SelectionGrid(new Rect(maxwidth / 2 - (60 * 1), maxheight - 60, 60, 60), defaultLanguage - 5, new string[] { string.Empty }, 1);
        GUI.skin = skinFlags[6];
        defaultLanguage = 6 + GUI.SelectionGrid(new Rect(maxwidth / 2 - (60 * 0), maxheight - 60, 60, 60), defaultLanguage - 6, new string[] { string.Empty }, 1);
        GUI.skin = skinFlags[7];
        defaultLanguage = 7 + GUI.SelectionGrid(new Rect(maxwidth / 2 + (60 * 1), maxheight - 60, 60, 60), defaultLanguage - 7, new string[] { string.Empty }, 1);
        GUI.skin = skinFlags[8];
        defaultLanguage = 8 + GUI.SelectionGrid(new Rect(maxwidth / 2 + (60 * 2), maxheight - 60, 60, 60), defaultLanguage - 8, new string[] { string.Empty }, 1);
        GUI.skin = skinFlags[9];
        defaultLanguage = 9 + GUI.SelectionGrid(new Rect(maxwidth / 2 + (60 * 3), maxheight - 60, 60, 60), defaultLanguage - 9, new string[] { string.Empty }, 1);
        GUI.skin = skinFlags[10];
        defaultLanguage = 10 + GUI.SelectionGrid(new Rect(maxwidth / 2 + (60 * 4), maxheight - 60, 60, 60), defaultLanguage - 10, new string[] { string.Empty }, 1);
        GUI.skin = skinFlags[11];
        defaultLanguage = 11 + GUI.SelectionGrid(new Rect(maxwidth / 2 + (60 * 5), maxheight - 60, 60, 60), defaultLanguage - 11, new string[] { string.Empty }, 1);

        // Comparing with the previous pass starts the load coroutine once per change rather than
        // every frame.
        if (defaultLanguage != prevLang)
            StartCoroutine(LanguageManager.LoadLanguage(defaultLanguage));

        prevLang = defaultLanguage;
	}
}
