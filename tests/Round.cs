/*
 * Plays whole rounds through the Engine. Scene.Round sets up the game control and its findable
 * objects, input arrives through Scene.Click or through the mouse position with the Select and
 * Zoom axes, and time advances with Engine.Run. The asserts read the static round state in
 * GameControl, GUISettingss, GUIAbout and FlareControl, and the clip playing on the GameControl
 * object. The HUD tests fill GameGUI with textures named after what they show and read back the
 * text of everything drawn. RoomObjects and Devices cover pickups, draggable bodies, collisions,
 * the flare gun, light switches and doors.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class Round
{
	/// <summary>
	/// The round's sounds are asserted on the object named GameControl, which is looked up by name
	/// each time.
	/// </summary>
	static GameObject Control() => GameObject.Find("GameControl");

	/// <summary>
	/// Clicks the current target, then waits 4 s so that the next target is in place before the
	/// following click.
	/// </summary>
	static void FindOne()
	{
		Scene.Click(GameObject.Find(GameControl.toFind));
		Engine.Run(4);
	}

	[Fact]
	public void ARoundStartsAndAFindScoresPointsTimeLevelAndDarkness()
	{
		Engine.Reset();
		GameControl game = Scene.Round();
		Engine.Frame();
		Assert.Equal(0, GUISettingss.score);
		// gameTime counts down from 420 s, and one frame already takes a sliver off, hence the
		// lower bound of 419.9.
		Assert.InRange(GameControl.gameTime, 419.9f, 420);
		Assert.InRange(FixedPlacement.r, 0, 3);
		Assert.Contains(GameControl.toFind, game.objs.Select(o => o.name));
		Assert.Equal(game.startSound, Scene.Playing(Control()));
		Engine.Run(1);
		string first = GameControl.toFind;
		Scene.Click(GameObject.Find(first), false);
		// 30 points, less 1 for the click, 60 - 1.04 s, 50 for Beginner, 50 in the dark.
		Assert.Equal(30 - 1 + 58 + 50 + 50, GUISettingss.score);
		// A round starts with 10 objects to find, so one find leaves 9 and draws a different
		// target.
		Assert.Equal(9, GameControl.findcount);
		Assert.NotEqual(first, GameControl.toFind);
		Assert.Equal(game.removeSound, Scene.Playing(Control()));
	}

	[Fact]
	public void ClicksCostOneNeverBelowZeroAndSelectPicksLikeAClick()
	{
		Engine.Reset();
		GameControl game = Scene.Round(2);
		Engine.Run(1);
		// A click at (5, 700) hits nothing, so it only costs the click: with 0 points the score
		// stays at 0, and with 10 points it drops to 9.
		Scene.Click(new Vector3(5, 700, 0));
		Assert.Equal(0, GUISettingss.score);
		GUISettingss.score = 10;
		Engine.Run(1);
		Scene.Click(new Vector3(5, 700, 0));
		Assert.Equal(9, GUISettingss.score);

		Engine.Run(1);
		GameObject wrong = game.objs.First(o => o.name != GameControl.toFind);
		Input.mousePosition = Camera.main.WorldToScreenPoint(wrong.transform.position);
		// Holding Select over a wrong object acts like a wrong click: one point off and the click
		// sound.
		Input.SetAxis("Select", 1);
		Engine.Frame();
		Assert.Equal(8, GUISettingss.score);
		Assert.Equal(game.clickSound, Scene.Playing(Control()));
		// Moving onto the target with Select still held, and then releasing it, must count exactly
		// one find.
		Input.mousePosition = Camera.main.WorldToScreenPoint(GameObject.Find(GameControl.toFind).transform.position);
		Engine.Frame();
		Input.SetAxis("Select", 0);
		Engine.Frame();
		Assert.Equal(9, GameControl.findcount);
		// With Scene.Round(2) the clock sits between 170 and 180 s after these seconds and one
		// find, far below the 420 s of Scene.Round().
		Assert.InRange(GameControl.gameTime, 170, 180);
	}

	[Fact]
	public void RelaxModeStopsTheClockAndTimeOutEndsTheRound()
	{
		Engine.Reset();
		GameControl game = Scene.Round();
		// Relax mode stops the countdown, so 2 s later gameTime still reads the full 420.
		GUISettingss.relaxMode = true;
		Engine.Run(2);
		Assert.Equal(420, GameControl.gameTime);
		GUISettingss.relaxMode = false;
		// A single frame uses up the last 0.01 s. That ends the round with the lose sound and
		// leaves Game Over in toFind.
		GameControl.gameTime = 0.01f;
		Engine.Frame();
		Assert.Equal("Game Over", GameControl.toFind);
		Assert.Equal(game.looseSound, Scene.Playing(Control()));
	}

	[Fact]
	public void TheTrialEndsTheRoundAfterTheFifthFind()
	{
		Engine.Reset();
		GameControl game = Scene.Round();
		Engine.Run(1);
		// Four finds, with 4 s between them, leave the trial open and nothing posted.
		for (int i = 0; i < 4; i++) FindOne();
		Assert.False(GUIScores.posted);
		// The fifth find ends a locked round: the lose sound plays, and the score, still above 0,
		// is posted before it is reset.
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
		Engine.Reset();
		GameControl game = Scene.Round();
		// Once the game is unlocked, the round runs to all ten finds. After nine, no level is
		// loaded; the tenth plays the win sound and loads Scores 3 s later.
		GUIAbout.unlocked = true;
		Engine.Run(1);
		for (int i = 0; i < 9; i++) FindOne();
		Assert.Null(Application.loadedLevelName);
		Scene.Click(GameObject.Find(GameControl.toFind));
		Assert.Equal(game.winSound, Scene.Playing(Control()));
		Engine.Run(3);
		Assert.Equal("Scores", Application.loadedLevelName);

		Engine.Reset();
		Scene.Round();
		// Binding port 0 lets the operating system pick a free loopback port. Stopping the
		// listener at once leaves nothing listening there, so connections to the licence address
		// are refused.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		GUIAbout.thepaddress = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/check";
		free.Stop();
		GUIAbout.koins = 1;
		Engine.Run(1);
		// Five finds end the trial round, and with the licence server unreachable, koins ends at 0
		// and coincharged stays false.
		for (int i = 0; i < 5; i++) FindOne();
		Assert.Equal(0, GUIAbout.koins);
		Assert.False(GUIAbout.coincharged);
	}

	[Fact]
	public void ZoomFlipsOnceAHoldAndByItsButton()
	{
		Engine.Reset();
		GameControl game = Scene.Round();
		// Holding the Zoom axis flips zoom once per hold: it is on after the first frame and still
		// on after 2 s of holding.
		Input.SetAxis("Zoom", 1);
		Engine.Frame();
		Assert.True(GameControl.zoom);
		Assert.Equal(game.zoomSound, Scene.Playing(Control()));
		Engine.Run(2);
		Assert.True(GameControl.zoom);
		// Zooming eases the field of view from 60 toward 25 within about 2 s.
		Assert.InRange(Camera.main.fieldOfView, 25, 25.1f);
		Input.SetAxis("Zoom", 0);
		// (10, 10) is near the bottom-left corner in screen coordinates, which start at the bottom
		// left. This click flips zoom off, and the view eases back to 60.
		Scene.Click(new Vector3(10, 10, 0));
		Assert.False(GameControl.zoom);
		Engine.Run(2);
		Assert.InRange(Camera.main.fieldOfView, 59.9f, 60);
	}

	static GameGUI Hud()
	{
		// Puts every static the HUD reads into a known state: no gun or rounds, relax mode off, 10
		// to find with Lantern as the target, 105 s left, a score of 7 and instructions shown.
		FlareControl.gun = false; FlareControl.rounds = 0; GUISettingss.relaxMode = false;
		GameGUI hud = Scene.With<GameGUI>("HUD");
		// Each texture is named after what it shows, so the text read back by Texts() names the
		// texture that was drawn.
		hud.gunOff = Scene.Texture("GunOff"); hud.flares = new[] { Scene.Texture("Rounds0") }; hud.timerGrey = Scene.Texture("TimerGrey");
		hud.zoomPlus = Scene.Texture("ZoomPlus"); hud.overlay = Scene.Texture("Guide"); hud.gameovers = new[] { Scene.Texture("GameOver") };
		// LoadLanguage returns an enumerator, and stepping it with MoveNext until it ends loads
		// the English texts with no coroutine runner.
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
		Engine.Reset();
		Hud();
		Engine.Frame();
		// Empty strings are dropped and repeats are folded by Distinct, so the first eight texts
		// follow the draw order.
		Assert.Equal(new[] { "10 - Lantern", "Score: 7", "GunOff", "Rounds0", "TimerGrey", "ZoomPlus", "Guide", "How to play" }, Texts().Distinct().Where(t => t != "").Take(8));
		GUIDrawn dial = GUI.drawn.Single(d => d.angle != 0);
		Assert.Equal("TimerGrey", dial.text);
		// The dial maps the 105 s left onto a turn: 105 * 360 / 420.1 is about 89.98, and adding
		// 180 then subtracting 360 gives about -90.02.
		Assert.Equal(105 * 360 / 420.1f + 180 - 360, dial.angle, 1);
		// Pressing Space dismisses the guide overlay on the next frame.
		Input.SetKey(KeyCode.Space, true);
		Engine.Frame();
		Assert.DoesNotContain("Guide", Texts());
		// findcount 0 means every object was found, so the HUD shows All found! together with the
		// game-over texture.
		GameControl.findcount = 0;
		Engine.Frame();
		Assert.Contains("All found!", Texts());
		Assert.Contains("GameOver", Texts());
	}

	[Fact]
	public void TheHudHidesTheScoreInRelaxModeShowsTimeoutAndScalesDown()
	{
		Engine.Reset();
		Hud();
		GUISettingss.relaxMode = true;
		GameControl.findcount = 0; GameControl.gameTime = 0;
		// At 640 by 360 the HUD scales down: the Time out! label is 300 wide and buttonsize
		// becomes 100.
		Screen.SetResolution(640, 360, false);
		Engine.Frame();
		Assert.DoesNotContain("Score: 7", Texts());
		Assert.Contains("Time out!", Texts());
		Assert.Equal(300, GUI.drawn.First(d => d.text == "Time out!").rect.width);
		Assert.Equal(100, GameGUI.buttonsize);
	}
}

public class RoomObjects
{
	[Fact]
	public void TheObjectToFindFliesAwayAndPickupsGiveGunRoundAndFlashlight()
	{
		Engine.Reset();
		GameControl game = Scene.Round(1);
		// Three pickups sit in a row 5 units ahead and 1 unit up, at x = -1, 0 and 1.
		Scene.Findable("FlareGun", new Vector3(-1, 1, 5));
		Scene.Findable("FlareRound", new Vector3(0, 1, 5));
		Scene.Findable("FlashLight", new Vector3(1, 1, 5));
		Engine.Run(1);
		GameObject found = GameObject.Find(GameControl.toFind);
		// The hinge is added so the test can see that a find strips both the joint and the
		// rigidbody.
		found.AddComponent<HingeJoint>();
		Scene.Click(found);
		Assert.Null(found.GetComponent<Rigidbody>());
		Assert.Null(found.GetComponent<HingeJoint>());
		Engine.Run(1);
		// Within a second the freed object has risen above 0.01, and within 5 more seconds it is
		// destroyed. found == null relies on Unity's overloaded equality for destroyed objects.
		Assert.True(found.transform.position.y > 0.01f);
		Engine.Run(5);
		Assert.True(found == null);

		// The score is read after the find, so the pickups' points can be checked on their own.
		int score = GUISettingss.score;
		Scene.Click(GameObject.Find("FlareGun"));
		Assert.True(FlareControl.gun);
		Assert.Equal(game.gunSound, Scene.Playing(GameObject.Find("GameControl")));
		Engine.Run(1);
		Scene.Click(GameObject.Find("FlareRound"));
		Assert.Equal(1, FlareControl.rounds);
		Engine.Run(1);
		Scene.Click(GameObject.Find("FlashLight"));
		Assert.True(SwitchControl.flfound);
		Assert.Equal(game.flightSound, Scene.Playing(GameObject.Find("GameControl")));
		// The gun's and the round's clicks are less 1; the flashlight's sound already plays when its click is checked.
		Assert.Equal(score + 5 + 5 + 20 - 2, GUISettingss.score);
		Engine.Frame();
		Assert.Null(GameObject.Find("FlareGun"));
		Assert.Null(GameObject.Find("FlashLight"));
	}

	[Fact]
	public void OnBeginnerTheFlashlightIsFoundByItself()
	{
		Engine.Reset();
		Scene.Round(0);
		Scene.Findable("FlashLight", new Vector3(1, 1, 5));
		// On Beginner the flashlight is collected without a click within 0.1 s, and its object is
		// removed.
		Engine.Run(0.1f);
		Assert.True(SwitchControl.flfound);
		Assert.Null(GameObject.Find("FlashLight"));
	}

	[Fact]
	public void ABodyIsLiftedAndSpunByADragAndPushedAwayByAClick()
	{
		Engine.Reset();
		GameControl.toFind = "Lantern";
		Scene.Camera();
		Rigidbody bucket = Scene.Findable("Bucket", new Vector3(0, 0, 5)).GetComponent<Rigidbody>();
		Engine.Frame();
		// Passing false leaves the mouse button held, so the next frames drag, until
		// SetMouseButton(0, false) below releases it.
		Scene.Click(bucket.gameObject, false);
		Input.mousePosition += new Vector3(5, 0, 0);
		// A 5 px drag leaves the body still. At 20 px in total it gets an upward velocity of 0.4
		// and starts to spin.
		Engine.Frame();
		Assert.Equal(Vector3.zero, bucket.velocity);
		Input.mousePosition += new Vector3(15, 0, 0);
		Engine.Frame();
		Assert.Equal(new Vector3(0, 0.4f, 0), bucket.velocity);
		Assert.True(bucket.angularVelocity.magnitude > 0);
		Input.SetMouseButton(0, false);
		Engine.Frame();
		// Releasing the button keeps the velocity the drag gave.
		Assert.Equal(new Vector3(0, 0.4f, 0), bucket.velocity);

		bucket.velocity = Vector3.zero;
		Scene.Click(bucket.gameObject);
		// A plain click pushes the bucket along +z at 3 units per second.
		Assert.Equal(new Vector3(0, 0, 3), bucket.velocity);
	}

	[Fact]
	public void HitsSoundAfterTheFirstSecondsTheBroomRestsAndCandlesArePushed()
	{
		Engine.Reset();
		GUISettingss.volumeFX = 0.5f;
		ObjectControl broom = Scene.Findable("Broom", Vector3.zero);
		Rigidbody candle = Scene.Findable("Candle 1", Vector3.one).GetComponent<Rigidbody>();
		AudioSource sound = broom.GetComponent<AudioSource>();
		Engine.Run(3.4f);
		Assert.Equal(new Vector3(1, 0, 0), candle.velocity);
		// The relative velocity (0, 4, 3) has magnitude 5. A hit this early, 3.4 s in, is silent
		// and leaves the broom non-kinematic.
		broom.gameObject.SendMessage("OnCollisionEnter", new Collision(new Vector3(0, 4, 3)));
		broom.gameObject.SendMessage("OnCollisionStay");
		Assert.False(sound.isPlaying);
		Assert.False(broom.GetComponent<Rigidbody>().isKinematic);
		Engine.Run(0.2f);
		// 0.2 s later the same hit plays at volume 0.25, half of volumeFX, and the broom comes to
		// rest as a kinematic body.
		broom.gameObject.SendMessage("OnCollisionEnter", new Collision(new Vector3(0, 4, 3)));
		broom.gameObject.SendMessage("OnCollisionStay");
		Assert.True(sound.isPlaying);
		Assert.Equal(0.25f, sound.volume, 3);
		Assert.True(broom.GetComponent<Rigidbody>().isKinematic);
	}
}

public class Devices
{
	/// <summary>
	/// Sets up a flare at the origin, a Lantern target 8 units ahead, and a gun with its hammer on
	/// the camera. It runs one frame and only then hands out the gun and two rounds.
	/// </summary>
	static FlareControl Gun()
	{
		GUISettingss.score = 50; GameGUI.buttonsize = 200; FlareControl.firing = false;
		GameControl.toFind = "Lantern";
		Scene.Make("Lantern", new Vector3(0, 0, 8));
		Transform head = Scene.Camera().transform;
		GameObject flare = Scene.Make("Flare", Vector3.zero);
		flare.AddComponent<AudioSource>().clip = Scene.Clip("shot");
		flare.AddComponent<ParticleSystem>();
		flare.AddComponent<Light>();
		FlareControl control = flare.AddComponent<FlareControl>();
		control.head = head;
		control.flaregun = Scene.Make("Gun", new Vector3(0.2f, -0.2f, 0.4f), head).transform;
		control.flaregun.localEulerAngles = new Vector3(300, 0, 0);
		control.hammer = Scene.Make("Hammer", Vector3.zero, control.flaregun).transform;
		Engine.Frame();
		FlareControl.gun = true; FlareControl.rounds = 2;
		return control;
	}

	[Fact]
	public void AFlareFliesToTheObjectAndTheGunFiresAndLowers()
	{
		Engine.Reset();
		FlareControl control = Gun();
		// Pulsing the Flare axis for one frame fires once: one round is used, 20 of the 50 points
		// are taken and the flare's light comes on.
		Input.SetAxis("Flare", 1);
		Engine.Frame();
		Input.SetAxis("Flare", 0);
		Assert.Equal(1, FlareControl.rounds);
		Assert.Equal(30, GUISettingss.score);
		Assert.True(control.GetComponent<Light>().enabled);
		Engine.Run(2);
		Assert.False(FlareControl.firing);
		// By 2 s the shot is over: the hammer rests at 50 degrees and the gun has swung down, with
		// its x angle between 180 and 335.
		Assert.Equal(50, control.hammer.localEulerAngles.x, 1);
		Assert.InRange(control.flaregun.localEulerAngles.x, 180, 335);
		Assert.True(control.transform.position.z > 1);
		Engine.Run(2.1f);
		// About 4 s after the shot the particles stop emitting while the light stays on. A second
		// later the light goes out and the flare is back at the head.
		Assert.False(control.GetComponent<ParticleSystem>().emission.enabled);
		Assert.True(control.GetComponent<Light>().enabled);
		Engine.Run(1);
		Assert.False(control.GetComponent<Light>().enabled);
		Assert.Equal(control.head.position, control.transform.position);

		// A click at (1270, 10) also fires. It spends the second round and another 20 points,
		// taking the score from 30 to 10.
		Scene.Click(new Vector3(1270, 10, 0));
		Assert.Equal(0, FlareControl.rounds);
		Assert.Equal(10, GUISettingss.score);
	}

	[Fact]
	public void NoFlareWithoutGunOrRoundsOrAfterTheGame()
	{
		Engine.Reset();
		Gun();
		// Each frame blocks one condition in turn: no gun, then no rounds, then the round over
		// with toFind set to Game Over. The axis stays held through all three frames and nothing
		// is spent.
		FlareControl.gun = false;
		Input.SetAxis("Flare", 1);
		Engine.Frame();
		FlareControl.gun = true; FlareControl.rounds = 0;
		Engine.Frame();
		FlareControl.rounds = 2; GameControl.toFind = "Game Over";
		Engine.Frame();
		Assert.Equal(2, FlareControl.rounds);
		Assert.Equal(50, GUISettingss.score);
		Assert.False(FlareControl.firing);
	}

	/// <summary>
	/// Builds a lamp switch 3 units ahead at the given x, with its own light, lamp materials, lever
	/// and FlashLight Light object; all switches share one flashlight.
	/// </summary>
	static SwitchControl Switch(string name, float x, Transform flashlight)
	{
		GameObject o = Scene.Make(name, new Vector3(x, 0, 3));
		o.AddComponent<SphereCollider>();
		SwitchControl s = o.AddComponent<SwitchControl>();
		s.myLight = o.AddComponent<Light>();
		s.lampRenderer = o.AddComponent<MeshRenderer>();
		s.lampOn = new Material(); s.lampOff = new Material();
		s.stick = Scene.Make("Lever", Vector3.zero, o.transform).transform;
		s.flashlight = flashlight;
		s.flLight = Scene.Make("FlashLight Light", Vector3.zero);
		return s;
	}

	static Transform Flashlight()
	{
		GUISettingss.score = 0;
		// The torch hangs on the camera, below it and to the left, tilted to 300 degrees about x.
		Transform flashlight = Scene.Make("Torch", new Vector3(-0.166f, -0.3f, 0.5f), Scene.Camera().transform).transform;
		flashlight.localEulerAngles = new Vector3(300, 0, 0);
		return flashlight;
	}

	[Fact]
	public void SwitchesTurnLightsScoreOnceAndRaiseOrLowerTheFlashlight()
	{
		Engine.Reset();
		GUISettingss.selectionLevel = 1;
		Transform torch = Flashlight();
		SwitchControl a = Switch("Switch1", -1, torch), b = Switch("Switch2", 1, torch);
		Engine.Frame();
		Scene.Click(a.gameObject);
		// On level 1, turning a switch on tips the lever to 45 degrees, lights the lamp, adds one
		// to the static lightsOn and scores 10.
		Assert.Equal(45, a.stick.localEulerAngles.x, 1);
		Assert.True(a.myLight.enabled);
		Assert.Equal(a.lampOn, a.lampRenderer.material);
		Assert.Equal(1, SwitchControl.lightsOn);
		Assert.Equal(10, GUISettingss.score);
		Scene.Click(a.gameObject);
		// Turning it off tips the lever to 315, which is -45, and undoes the light and the count.
		// It keeps the 10 points, so a switch scores only once.
		Assert.Equal(315, a.stick.localEulerAngles.x, 1);
		Assert.False(a.myLight.enabled);
		Assert.Equal(a.lampOff, a.lampRenderer.material);
		Assert.Equal(0, SwitchControl.lightsOn);
		Assert.Equal(10, GUISettingss.score);

		SwitchControl.flfound = true;
		// Once the flashlight is found, with lightsOn at 0, its light turns on and it is raised to
		// angles (4.231, 183, 0.222).
		Engine.Run(2);
		Assert.True(a.flLight.activeSelf);
		Assert.Equal(new Vector3(4.231f, 183, 0.222f), torch.localEulerAngles);
		Scene.Click(a.gameObject);
		// Two lamps lit for only 0.1 s before one goes off leave the flashlight raised. Two lamps
		// lit for 2 s turn its light off and lower it again.
		Scene.Click(b.gameObject);
		Engine.Run(0.1f);
		Scene.Click(b.gameObject);
		Engine.Run(2);
		Assert.Equal(new Vector3(4.231f, 183, 0.222f), torch.localEulerAngles);
		Scene.Click(b.gameObject);
		Engine.Run(2);
		Assert.False(b.flLight.activeSelf);
		Assert.InRange(torch.localEulerAngles.x, 180, 335);
	}

	[Fact]
	public void OnAdvancedOnlyTheLeverMoves()
	{
		Engine.Reset();
		GUISettingss.selectionLevel = 2;
		SwitchControl s = Switch("Switch1", 0, Flashlight());
		Engine.Frame();
		Scene.Click(s.gameObject);
		// On level 2 the lever still moves to 45, but the lamp stays dark, nothing is counted and
		// no points are given.
		Assert.Equal(45, s.stick.localEulerAngles.x, 1);
		Assert.False(s.myLight.enabled);
		Assert.Equal(0, SwitchControl.lightsOn);
		Assert.Equal(0, GUISettingss.score);
	}

	[Fact]
	public void DoorsSlideAndSwingOpenAndBackWithAFadedSound()
	{
		Engine.Reset();
		GUISettingss.volumeFX = 0.5f;
		Scene.Camera();
		AnimateDoor door = Scene.With<AnimateDoor>("Puerta 1", new Vector3(0, 0, 4));
		door.gameObject.AddComponent<SphereCollider>();
		AudioSource sound = door.gameObject.AddComponent<AudioSource>();
		sound.clip = Scene.Clip("door", 2);
		Engine.Frame();
		// Opening plays the door sound at the volumeFX level. Within 0.6 s the door has slid 0.8
		// along z and the sound has faded out, leaving the volume back at 1.
		Scene.Click(door.gameObject);
		Assert.True(sound.isPlaying);
		Assert.Equal(0.5f, sound.volume);
		Engine.Run(0.6f);
		Assert.True(door.open);
		Assert.Equal(4.8f, door.transform.localPosition.z, 3);
		Assert.False(sound.isPlaying);
		Assert.Equal(1, sound.volume);
		// A second click slides the door back to z = 4 within 0.5 s.
		Scene.Click(door.gameObject);
		Engine.Run(0.5f);
		Assert.False(door.open);
		Assert.Equal(4, door.transform.localPosition.z, 3);

		// The cell door swings instead of sliding: it turns to 42 degrees about y when opened and
		// back to 0 when closed, each within 1 s.
		AnimateCellDoor cell = Scene.With<AnimateCellDoor>("Cell", new Vector3(0, 0, 3));
		cell.gameObject.AddComponent<AudioSource>();
		cell.gameObject.AddComponent<SphereCollider>();
		Engine.Frame();
		Scene.Click(cell.gameObject);
		Engine.Run(1);
		Assert.Equal(42, cell.transform.localEulerAngles.y, 3);
		Scene.Click(cell.gameObject);
		Engine.Run(1);
		Assert.Equal(0, cell.transform.localEulerAngles.y);
	}
}
