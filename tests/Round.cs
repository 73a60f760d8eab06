using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class Round
{
    static void Start(int level = 0)
    {
        Engine.Reset();
        GUISettingss.selectionLevel = level; GUISettingss.relaxMode = false; GUISettingss.volumeFX = 1;
        GUIAbout.unlocked = false; GUIAbout.koins = 0;
        SwitchControl.lightsOn = 0; SwitchControl.flfound = false;
        FlareControl.gun = false; FlareControl.rounds = 0; FlareControl.flareRect = default;
        GameGUI.buttonsize = 200;
    }

    static GameObject Control() => GameObject.Find("GameControl");

    static void FindOne()
    {
        Scene.Click(GameObject.Find(GameControl.toFind));
        Engine.Run(4);
    }

    [Fact]
    public void ARoundStartsAndAFindScoresPointsTimeLevelAndDarkness()
    {
        Start();
        GameControl game = Scene.Round();
        Engine.Frame();
        Assert.Equal(0, GUISettingss.score);
        Assert.InRange(GameControl.gameTime, 419.9f, 420);
        Assert.InRange(FixedPlacement.r, 0, 3);
        Assert.Contains(GameControl.toFind, game.objs.Select(o => o.name));
        Assert.Equal(game.startSound, Scene.Playing(Control()));
        Engine.Run(1);
        string first = GameControl.toFind;
        Scene.Click(GameObject.Find(first), false);
        // 30 points, less 1 for the click, 60 - 1.04 s, 50 for Beginner, 50 in the dark.
        Assert.Equal(30 - 1 + 58 + 50 + 50, GUISettingss.score);
        Assert.Equal(9, GameControl.findcount);
        Assert.NotEqual(first, GameControl.toFind);
        Assert.Equal(game.removeSound, Scene.Playing(Control()));
    }

    [Fact]
    public void ClicksCostOneNeverBelowZeroAndSelectPicksLikeAClick()
    {
        Start(2);
        GameControl game = Scene.Round();
        Engine.Run(1);
        Scene.Click(new Vector3(5, 700, 0));
        Assert.Equal(0, GUISettingss.score);
        GUISettingss.score = 10;
        Engine.Run(1);
        Scene.Click(new Vector3(5, 700, 0));
        Assert.Equal(9, GUISettingss.score);

        Engine.Run(1);
        GameObject wrong = game.objs.First(o => o.name != GameControl.toFind);
        Input.mousePosition = Camera.main.WorldToScreenPoint(wrong.transform.position);
        Input.SetAxis("Select", 1);
        Engine.Frame();
        Assert.Equal(8, GUISettingss.score);
        Assert.Equal(game.clickSound, Scene.Playing(Control()));
        Input.mousePosition = Camera.main.WorldToScreenPoint(GameObject.Find(GameControl.toFind).transform.position);
        Engine.Frame();
        Input.SetAxis("Select", 0);
        Engine.Frame();
        Assert.Equal(9, GameControl.findcount);
        Assert.InRange(GameControl.gameTime, 170, 180);
    }

    [Fact]
    public void RelaxModeStopsTheClockAndTimeOutEndsTheRound()
    {
        Start();
        GUISettingss.relaxMode = true;
        GameControl game = Scene.Round();
        Engine.Run(2);
        Assert.Equal(420, GameControl.gameTime);
        GUISettingss.relaxMode = false;
        GameControl.gameTime = 0.01f;
        Engine.Frame();
        Assert.Equal("Game Over", GameControl.toFind);
        Assert.Equal(game.looseSound, Scene.Playing(Control()));
    }

    [Fact]
    public void TheTrialEndsTheRoundAfterTheFifthFind()
    {
        Start();
        GameControl game = Scene.Round();
        Engine.Run(1);
        for (int i = 0; i < 4; i++) FindOne();
        Assert.False(GUIScores.posted);
        Scene.Click(GameObject.Find(GameControl.toFind));
        Assert.Equal(game.looseSound, Scene.Playing(Control()));
        Assert.True(GUIScores.posted);
        Assert.True(GUISettingss.score > 0);
        Engine.Run(3);
        Assert.Equal(0, GUISettingss.score);
        Assert.Equal("About", Application.loadedLevelName);
    }

    [Fact]
    public void AnUnlockedRoundWinsTenFindsAndKoinsAreRefusedByAnAbsentLicenceServer()
    {
        Start();
        GUIAbout.unlocked = true;
        GameControl game = Scene.Round();
        Engine.Run(1);
        for (int i = 0; i < 9; i++) FindOne();
        Assert.Null(Application.loadedLevelName);
        Scene.Click(GameObject.Find(GameControl.toFind));
        Assert.Equal(game.winSound, Scene.Playing(Control()));
        Engine.Run(3);
        Assert.Equal("Scores", Application.loadedLevelName);

        Start();
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        GUIAbout.thepaddress = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/check";
        free.Stop();
        GUIAbout.koins = 1;
        Scene.Round();
        Engine.Run(1);
        for (int i = 0; i < 5; i++) FindOne();
        Assert.Equal(0, GUIAbout.koins);
        Assert.False(GUIAbout.coincharged);
    }

    [Fact]
    public void ZoomFlipsOnceAHoldAndByItsButton()
    {
        Start();
        GameControl game = Scene.Round();
        Input.SetAxis("Zoom", 1);
        Engine.Frame();
        Assert.True(GameControl.zoom);
        Assert.Equal(game.zoomSound, Scene.Playing(Control()));
        Engine.Run(2);
        Assert.True(GameControl.zoom);
        Assert.InRange(Camera.main.fieldOfView, 25, 25.1f);
        Input.SetAxis("Zoom", 0);
        Scene.Click(new Vector3(10, 10, 0));
        Assert.False(GameControl.zoom);
        Engine.Run(2);
        Assert.InRange(Camera.main.fieldOfView, 59.9f, 60);
    }

    static GameGUI Hud()
    {
        GameGUI hud = Scene.With<GameGUI>("HUD");
        hud.gunOff = new Texture2D(1, 1) { name = "GunOff" };
        hud.flares = new[] { new Texture2D(1, 1) { name = "Rounds0" } };
        hud.timerGrey = new Texture2D(1, 1) { name = "TimerGrey" };
        hud.zoomPlus = new Texture2D(1, 1) { name = "ZoomPlus" };
        hud.overlay = new Texture2D(1, 1) { name = "Guide" };
        hud.gameovers = new[] { new Texture2D(1, 1) { name = "GameOver" } };
        for (var english = LanguageManager.LoadLanguage(0); english.MoveNext();) ;
        GUISettingss.defaultLanguage = 0;
        GUISettingss.showInstructions = true;
        GameControl.findcount = 10; GameControl.toFind = "Lantern"; GameControl.gameTime = 105; GameControl.zoom = false;
        GUISettingss.score = 7;
        return hud;
    }

    static string[] Texts() => GUI.drawn.Select(d => d.text).ToArray();

    [Fact]
    public void TheHudShowsTheRoundTheDialAndTheGuideUntilAKey()
    {
        Start();
        Hud();
        Engine.Frame();
        Assert.Equal(new[] { "10 - Lantern", "Score: 7", "GunOff", "Rounds0", "ZoomPlus", "Guide", "How to play" }, Texts().Distinct().Where(t => t != string.Empty && !t.StartsWith("Timer") && !t.StartsWith("Find") && !t.StartsWith("Turn") && !t.StartsWith("Zoom in") && !t.StartsWith("Pick") && !t.StartsWith("Switch") && !t.StartsWith("Mind")));
        GUIDrawn dial = GUI.drawn.Single(d => d.angle != 0);
        Assert.Equal("TimerGrey", dial.text);
        Assert.Equal(105 * 360 / 420.1f + 180 - 360, dial.angle, 1);
        Input.SetKey(KeyCode.Space, true);
        Engine.Frame();
        Assert.DoesNotContain("Guide", Texts());
        GameControl.findcount = 0;
        Engine.Frame();
        Assert.Contains("All found!", Texts());
        Assert.Contains("GameOver", Texts());
    }

    [Fact]
    public void TheHudHidesTheScoreInRelaxModeShowsTimeoutAndScalesDown()
    {
        Start();
        Hud();
        GUISettingss.relaxMode = true;
        GameControl.findcount = 0; GameControl.gameTime = 0;
        Screen.SetResolution(640, 360, false);
        Engine.Frame();
        Assert.DoesNotContain("Score: 7", Texts());
        Assert.Contains("Time out!", Texts());
        Assert.Equal(300, GUI.drawn.First(d => d.text == "Time out!").rect.width);
        Assert.Equal(100, GameGUI.buttonsize);
    }
}
