/*
 * Draws the in-game heads-up display on every GUI pass. It shows the item to find and how many
 * remain, the score, the flare gun and round icons, a rotating two-colour timer dial, a zoom icon,
 * and then either an instructions panel or a game-over image. Game state comes from static fields
 * of GameControl, FlareControl and GUISettingss. Its own state is only the instructions flag and
 * the round length, both fixed in Start. Layout uses the same widthLimit canvas scaling as the
 * settings screen.
 */
using System;
using UnityEngine;

public class GameGUI : MonoBehaviour
{
    /// <summary>
    /// Round length from difficulty: level 0 gives 420.1, level 1 gives 300.1 and level 2 gives
    /// 180.1.
    /// </summary>
    float maxtime;

    public GUIStyle blackStyle;
    public Color orangeColor, beigeColor;

    public Texture2D gunOff, gunOn;
    public Texture2D[] flares;
    public Texture2D timerGrey, timerRed;
    public Texture2D zoomPlus, zoomMinus;
    public Texture2D overlay;

    public Texture2D[] gameovers;
    bool showInst;
    float maxwidth, maxheight;

    /// <summary>
    /// Static timer icon size. Under scaling it is in screen pixels, so 200 units at scale 0.5
    /// becomes 100.
    /// </summary>
    public static int buttonsize;

    public void Start()
    {
        showInst = GUISettingss.showInstructions;
        maxtime = 420.1f - 120 * GUISettingss.selectionLevel;
    }
    /// <summary>
    /// The instructions panel closes on the first key press and does not reopen during this
    /// component's lifetime.
    /// </summary>
    public void Update()
    {
        if (showInst)
            if (Input.anyKeyDown)
                showInst = false;
    }
    void OnGUI()
    {
        maxwidth = Screen.width;
        maxheight = Screen.height;

        if (Screen.width < GUISettingss.widthLimit || PlayIntroSound.mobile)
        {
            GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.AngleAxis(0, new Vector3(0, 1, 0)), new Vector3(1f * Screen.width / GUISettingss.widthLimit, 1f * Screen.width / GUISettingss.widthLimit, 1f));
            maxwidth = GUISettingss.widthLimit;
            maxheight = (Screen.height * GUISettingss.widthLimit) / Screen.width;
        }

        // Later checks override earlier ones: timeout beats all-found, which beats the
        // remaining-count text.
        string scoreShow = GameControl.findcount + " - " + LanguageManager.GetText(GameControl.toFind);
        if (GameControl.findcount == 0)
            scoreShow = LanguageManager.GetText("Allfound");
        if (GameControl.gameTime == 0)
            scoreShow = LanguageManager.GetText("Timeout");

        OutlineLabel(new Rect((maxwidth) * 0.5f - 300, maxheight - 150, 600, 80), scoreShow, orangeColor, 48);

        if (!GUISettingss.relaxMode)
        {
            scoreShow = LanguageManager.GetText("Score") + ": " + GUISettingss.score;
            OutlineLabel(new Rect((maxwidth) * 0.5f - 300, maxheight - 80, 600, 80), scoreShow, beigeColor, 40);
        }

        int iconSize = 200;

        buttonsize = iconSize;
        if (!FlareControl.gun)
            GUI.Label(new Rect(maxwidth - iconSize, maxheight - iconSize, iconSize, iconSize), gunOff, string.Empty);
        else
            GUI.Label(new Rect(maxwidth - iconSize, maxheight - iconSize, iconSize, iconSize), gunOn, string.Empty);

        // The overlay is indexed by FlareControl.rounds, so flares needs an entry for every round
        // count it can hold.
        GUI.Label(new Rect(maxwidth - iconSize, maxheight - iconSize, iconSize, iconSize), flares[FlareControl.rounds], string.Empty);

        // Both dial halves are drawn upright first; the rotated copy below is then drawn over them
        // in the colour for the current angle.
        GUI.Label(new Rect(0, maxheight - iconSize, iconSize, iconSize), timerGrey, string.Empty);

        GUI.Label(new Rect(0, maxheight - iconSize, iconSize, iconSize), timerRed, string.Empty);

        Vector2 pivot = new Vector2();

        float ratio;
        // Under scaling, the dial centre is converted to screen pixels with ratio = Screen.height
        // / maxheight. At 640x480, maxheight is 960 and ratio is 0.5, so buttonsize becomes 100
        // and the pivot (50, 430).
        if (Screen.width < GUISettingss.widthLimit || PlayIntroSound.mobile)
        {
            ratio = (1f * Screen.height / maxheight);
            buttonsize = (int)(iconSize * ratio);
            pivot = new Vector2((iconSize * 0.5f) * ratio, Screen.height - ((iconSize * 0.5f) * ratio));
        }
        else
            pivot = new Vector2(iconSize * 0.5f, maxheight - (iconSize * 0.5f));

        Matrix4x4 oldMatrix = GUI.matrix;
        // Converts gameTime to degrees of maxtime. At level 0, gameTime 210.05 gives 180, which
        // selects the red half; the modulo keeps the angle below 360.
        float timerAngle = (GameControl.gameTime * 360) / maxtime;
        timerAngle %= 360f;
        try
        {
            // The +180 starts the dial half a turn round. The half shown switches from grey to red
            // once timerAngle reaches 180.
            GUIUtility.RotateAroundPivot(timerAngle + 180, pivot);
        }
        catch (Exception)
        {

        }

        if (timerAngle >= 180)
            GUI.Label(new Rect(0, maxheight - iconSize, iconSize, iconSize), timerRed, string.Empty);
        else
            GUI.Label(new Rect(0, maxheight - iconSize, iconSize, iconSize), timerGrey, string.Empty);

        // Restoring the saved matrix keeps the rotation off the zoom icon and the panels drawn
        // after it.
        GUI.matrix = oldMatrix;

        if (GameControl.zoom)
            GUI.Label(new Rect(0, maxheight - iconSize, iconSize, iconSize), zoomMinus, string.Empty);
        else
            GUI.Label(new Rect(0, maxheight - iconSize, iconSize, iconSize), zoomPlus, string.Empty);

       if (showInst)
        {
            GUI.DrawTexture(new Rect(maxwidth * 0.5f - 400, maxheight * 0.5f - 300, 800, 600), overlay);

            // These lines change the shared skin's label style, so the colour is restored after
            // the title, and font size and alignment are reset at the end of the block.
            GUI.skin.label.alignment = TextAnchor.UpperCenter;
            GUI.skin.label.fontSize = 44;
            Color prev = GUI.skin.label.normal.textColor;
            GUI.skin.label.normal.textColor = new Color(1f, 93f / 255f, 33f / 255f);

            GUI.Label(new Rect(maxwidth * 0.5f - 300, maxheight * 0.5f - 230, 600, 120), LanguageManager.GetText("GuideTitle"));

            int pad = 0;
            GUI.skin.label.alignment = TextAnchor.UpperLeft;
            // For Arabic, the lines align right and each label is 150 units narrower.
            if (LanguageManager.langNames[LanguageManager.loadedLang] == "Arabic")
            {
                GUI.skin.label.alignment = TextAnchor.UpperRight;
                pad = 150;
            }
            GUI.skin.label.fontSize = 20;
            GUI.skin.label.normal.textColor = prev;

            GUI.Label(new Rect(maxwidth * 0.5f - 300, maxheight * 0.5f - 120, 620 - pad, 110), LanguageManager.GetText("Instructions1"));
            GUI.Label(new Rect(maxwidth * 0.5f - 300, maxheight * 0.5f - 60, 620 - pad, 110), LanguageManager.GetText("Instructions2"));
            GUI.Label(new Rect(maxwidth * 0.5f - 300, maxheight * 0.5f + 0, 620 - pad, 110), LanguageManager.GetText("Instructions3"));
            GUI.Label(new Rect(maxwidth * 0.5f - 300, maxheight * 0.5f + 60, 620 - pad, 110), LanguageManager.GetText("Instructions4"));
            GUI.Label(new Rect(maxwidth * 0.5f - 300, maxheight * 0.5f + 120, 620 - pad, 110), LanguageManager.GetText("Instructions5"));
            GUI.Label(new Rect(maxwidth * 0.5f - 300, maxheight * 0.5f + 180, 620 - pad, 110), LanguageManager.GetText("Instructions6"));

            GUI.skin.label.fontSize = 16;
            GUI.skin.label.alignment = TextAnchor.UpperLeft;
        }
        else
        {
            if(GameControl.findcount == 0 || GameControl.gameTime == 0)
              GUI.DrawTexture(new Rect(maxwidth * 0.5f - 256, maxheight * 0.5f - 256, 512, 512), gameovers[GUISettingss.defaultLanguage]);
        }
	}

    /// <summary>
    /// Fakes an outline by drawing the text four times in blackStyle's current colour, shifted one
    /// unit left, right, up and down, then once in col on top. The colour is reset to black
    /// afterwards so the next call's outline passes are black again.
    /// </summary>
    public void OutlineLabel(Rect rt, string str, Color col, int sz)
    {
        blackStyle.fontSize = sz;

        int outlinethickness = 1;
        GUI.Label(new Rect(rt.x - outlinethickness, rt.y, rt.width, rt.height), str, blackStyle);
        GUI.Label(new Rect(rt.x + outlinethickness, rt.y, rt.width, rt.height), str, blackStyle);
        GUI.Label(new Rect(rt.x, rt.y - outlinethickness, rt.width, rt.height), str, blackStyle);
        GUI.Label(new Rect(rt.x, rt.y + outlinethickness, rt.width, rt.height), str, blackStyle);

        blackStyle.normal.textColor = col;
        GUI.Label(new Rect(rt.x, rt.y, rt.width, rt.height), str, blackStyle);
        blackStyle.normal.textColor = Color.black;
    }

}
