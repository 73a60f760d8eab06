/*
 * Drives the scare characters, the room's ambient effects, the render-quality switch, object
 * placement, the intro and the run logger through the Engine, advancing simulated time with
 * Engine.Run or single frames. Each test builds a small scene by hand. Game state lives in static
 * fields such as GUISettingss.score and GameControl.playfinish, so every test begins with
 * Engine.Reset and its helpers set the statics they depend on. Helpers fill in the references each
 * behaviour reads, such as animations, clips, renderers and materials, right after AddComponent
 * and before any frame runs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class Life
{
	/// <summary>
	/// Builds a ghost parented to an eye-level camera, 5 units behind it in local space. Random is
	/// seeded with 7 so any random draws repeat from run to run. The score starts at 250 so the
	/// cost of a scare shows in the asserts, and the camera's Animation gets a clip named
	/// CameraHit, which the scare is expected to play.
	/// </summary>
	static GhostControl Ghost(int level, bool relax = false)
	{
		UnityEngine.Random.InitState(7);
		GUISettingss.selectionLevel = level; GUISettingss.relaxMode = relax; GUISettingss.score = 250;
		GameControl.playfinish = false; BansheeControl.visible = false;
		Camera camera = Scene.Camera(new Vector3(0, 1.5f, 0));
		Animation hit = camera.gameObject.AddComponent<Animation>();
		hit.clip = new AnimationClip { name = "CameraHit" };
		GameObject ghost = Scene.Make("Ghost", new Vector3(0, 0, -5), camera.transform);
		ghost.AddComponent<AudioSource>();
		GhostControl control = ghost.AddComponent<GhostControl>();
		control.anim = ghost.AddComponent<Animation>();
		control.camerAnim = hit;
		control.scareSound = Scene.Clip("scare");
		return control;
	}

	[Fact]
	public void AfterTwelveIdleSecondsTheGhostScaresAndReturns()
	{
		Engine.Reset();
		GhostControl ghost = Ghost(1);
		Transform neck = ghost.transform.parent;
		// 11.9 s is just short of the twelve idle seconds, so the ghost must still hang on the
		// camera, and the next 4 s cross that threshold.
		Engine.Run(11.9f);
		Assert.Equal(neck, ghost.transform.parent);
		Engine.Run(4);
		Assert.Null(ghost.transform.parent);
		Assert.Equal(150, GUISettingss.score);
		Assert.Equal("CameraHit", ghost.camerAnim.lastPlayed);
		// Only the attack_basic prefix is checked, which leaves open which attack clip was chosen.
		Assert.StartsWith("attack_basic", ghost.anim.lastPlayed);
		Engine.Run(4);
		// After the scare the ghost is back on the same parent at its original local offset.
		Assert.Equal(neck, ghost.transform.parent);
		Assert.Equal(new Vector3(0, 0, -5), ghost.transform.localPosition);
		// Another 30 s bring a second scare, taking the score from 150 to 50, and the last 30 s
		// check that the score stays there and the ghost stays attached.
		Engine.Run(30);
		Assert.Equal(50, GUISettingss.score);
		Engine.Run(30);
		Assert.Equal(50, GUISettingss.score);
		Assert.Equal(neck, ghost.transform.parent);
	}

	[Fact]
	public void NoScareWhileTheBansheeIsSeenAndNoGhostInRelaxMode()
	{
		Engine.Reset();
		GhostControl ghost = Ghost(0);
		// With the banshee flagged visible, 20 s, well past twelve idle seconds, must leave the
		// 250 points untouched.
		BansheeControl.visible = true;
		Engine.Run(20);
		Assert.Equal(250, GUISettingss.score);
		Engine.Reset();
		Ghost(0, true);
		// In relax mode one frame is enough for the Ghost object to be gone from Find.
		Engine.Frame();
		Assert.Null(GameObject.Find("Ghost"));
	}

	/// <summary>
	/// Builds a banshee 6 units in front of an eye-level camera. Its sphere collider is lifted 1.2
	/// up so that a screen click can hit it, its scream clip lasts 2 s, and its on and off
	/// materials are separate objects so the lighting change can be told apart by reference.
	/// </summary>
	static BansheeControl Banshee(bool relax = false)
	{
		GUISettingss.relaxMode = relax;
		GameControl.playfinish = false; BansheeControl.visible = false;
		Scene.Camera(new Vector3(0, 1.5f, 0));
		GameObject o = Scene.Make("Banshee", new Vector3(0, 0, 6));
		o.AddComponent<SphereCollider>().center = new Vector3(0, 1.2f, 0);
		o.AddComponent<AudioSource>().clip = Scene.Clip("scream", 2);
		BansheeControl banshee = o.AddComponent<BansheeControl>();
		banshee.anim = o.AddComponent<Animation>();
		banshee.bansheRenderer = o.AddComponent<SkinnedMeshRenderer>();
		banshee.maton = new Material(); banshee.matoff = new Material();
		return banshee;
	}

	[Fact]
	public void ASeenBansheeScreamsRushesLightsUpAndIsGone()
	{
		Engine.Reset();
		BansheeControl banshee = Banshee();
		// The scream starts within 0.1 s because the camera already sees the banshee and the round
		// is not finished.
		Engine.Run(0.1f);
		Assert.Equal("ability_scream", banshee.anim.lastPlayed);
		Engine.Run(1);
		Assert.Equal(banshee.maton, banshee.bansheRenderer.material);
		Assert.True(banshee.GetComponent<AudioSource>().isPlaying);
		// By 1.1 s the banshee has rushed from z = 6 to within 1.5 units of the camera.
		Assert.InRange(banshee.transform.position.z, 0, 1.5f);
		Engine.Run(1);
		Assert.Equal(banshee.matoff, banshee.bansheRenderer.material);
		Engine.Run(4);
		// banshee == null uses Unity's overloaded equality, which reports a destroyed object as
		// null even though the C# reference still exists, so Assert.Null would not do here.
		Assert.True(banshee == null);
	}

	[Fact]
	public void TheBansheeScreamsWhenClickedNotWhenSeenAfterTheRoundAndIsGoneInRelaxMode()
	{
		Engine.Reset();
		BansheeControl banshee = Banshee();
		// With playfinish set, being seen no longer starts the scream, so a second later no
		// animation has played.
		GameControl.playfinish = true;
		Engine.Run(1);
		Assert.Null(banshee.anim.lastPlayed);
		// Clicks the collider's centre. The banshee stands at (0, 0, 6) and its sphere is lifted
		// to (0, 1.2, 6), so the ray from the camera at (0, 1.5, 0) through this screen point goes
		// through the centre of the 0.5-radius sphere.
		Scene.Click(Camera.main.WorldToScreenPoint(banshee.transform.position + new Vector3(0, 1.2f, 0)));
		Assert.Equal("ability_scream", banshee.anim.lastPlayed);
		Engine.Reset();
		Banshee(true);
		Engine.Frame();
		Assert.Null(GameObject.Find("Banshee"));
	}

	[Fact]
	public void LampsSwayCandlesFlickerAndAmbientSoundsCircle()
	{
		Engine.Reset();
		Scene.With<BounceLight>("Lamp");
		GameObject lamp = Scene.Make("Candle", Vector3.zero);
		Material wax = lamp.AddComponent<MeshRenderer>().material;
		GameObject flame = Scene.Make("Flame", Vector3.zero, lamp.transform);
		Light light = flame.AddComponent<Light>();
		CandleLight candle = flame.AddComponent<CandleLight>();
		candle.minIntensity = 0.5f; candle.maxIntensity = 2; candle.perlinX = 0.3f;
		RandomSounds sounds = Scene.With<AudioSource>("Ambient", new Vector3(5, 0, 0)).gameObject.AddComponent<RandomSounds>();
		sounds.sounds = new[] { Scene.Clip("creak", 2) };
		// 1500 frames give the sway, the flicker and the random sound time to move through their
		// ranges.
		for (int i = 0; i < 1500; i++)
		{
			Engine.Frame();
			float sway = GameObject.Find("Lamp").transform.eulerAngles.z;
			// eulerAngles come back in the range 0 to 360, so a tilt of up to 2 degrees either way
			// reads as at most 2 or at least 358. The .001 slack absorbs float rounding.
			Assert.True(sway <= 2.001f || sway >= 357.999f);
			Assert.InRange(light.intensity, 0.5f, 2);
			// The wax follows the flame: its red channel equals the intensity divided by
			// maxIntensity, 2, so an intensity of 1.5 gives 0.75.
			Assert.Equal(light.intensity / 2, wax.GetColor("_Color").r, 4);
		}
		Assert.True(sounds.GetComponent<AudioSource>().clip != null);
		// The ambient source starts 5 units from the origin and is expected to stay at that
		// distance, so it moves on a circle around the origin.
		Assert.Equal(5, sounds.transform.position.magnitude, 3);
	}

	[Fact]
	public void FasterRenderDropsShadowsDustAndVolumetricLight()
	{
		Engine.Reset();
		GUISettingss.fasterRender = true; PlayIntroSound.mobile = false;
		FasterRender render = Scene.With<FasterRender>("Quality");
		render.lamp1 = Scene.With<Light>("L1"); render.lamp2 = Scene.With<Light>("L2");
		render.flight1 = Scene.With<Light>("F1"); render.flight2 = Scene.With<Light>("F2");
		render.dust = Scene.Make("Dust", Vector3.zero);
		render.vlr = Scene.With<VolumetricLightRenderer>("Camera");
		// One frame with fasterRender on drops the flashlight shadows, deactivates the dust and
		// disables the volumetric light renderer.
		Engine.Frame();
		Assert.Equal(LightShadows.None, render.flight2.shadows);
		Assert.False(render.dust.activeSelf);
		Assert.False(render.vlr.enabled);

		GUISettingss.fasterRender = false; PlayIntroSound.mobile = true;
		render.vlr.enabled = true;
		// A second FasterRender shares the same renderer, to check that the mobile flag alone also
		// disables it while fasterRender is off.
		Scene.With<FasterRender>("Mobile").vlr = render.vlr;
		Engine.Frame();
		// mobile is cleared right after that frame, so no later frame sees it set.
		PlayIntroSound.mobile = false;
		Assert.False(render.vlr.enabled);
	}

	/// <summary>
	/// Gives six presets numbered 0 to 5. Preset i sits at (i, 4, 0), turned i * 10 degrees about
	/// y, so preset 2 is (2, 4, 0) at 20 degrees.
	/// </summary>
	static FixedPlacement Placed(string name, bool jointed = false)
	{
		FixedPlacement p = Scene.With<FixedPlacement>(name);
		p.poss = Enumerable.Range(0, 6).Select(i => new Vector3(i, 4, 0)).ToArray();
		p.rots = Enumerable.Range(0, 6).Select(i => Quaternion.Euler(0, i * 10, 0)).ToArray();
		p.jointed = jointed;
		return p;
	}

	[Fact]
	public void ObjectsAreShuffledOrTakeTheirPresetAndKeepTheirJoints()
	{
		Engine.Reset();
		RandomPlacement shuffle = Scene.With<RandomPlacement>("Shuffle");
		shuffle.objs = Enumerable.Range(0, 3).Select(i => Scene.Make("Thing " + i, Vector3.zero)).ToArray();
		shuffle.poss = Enumerable.Range(0, 3).Select(i => Scene.Make("Spot " + i, new Vector3(i, 0, 0)).transform).ToArray();
		// r = 2 selects the preset expected on the box below: (2, 4, 0) at 20 degrees.
		FixedPlacement.r = 2;
		FixedPlacement chandelier = Placed("Chandelier", true), hook = Placed("Crane Hook", true), lamp = Placed("Lamp", true), box = Placed("Box");
		chandelier.gameObject.AddComponent<ConfigurableJoint>();
		hook.gameObject.AddComponent<HingeJoint>();
		lamp.gameObject.AddComponent<HingeJoint>();
		FixedPlacement banshee = Placed("Banshee");
		banshee.banshee = true;
		Engine.Frame();
		// The three things end up on the three spots in some order, so only their sorted x
		// coordinates are compared.
		Assert.Equal(new float[] { 0, 1, 2 }, shuffle.objs.Select(o => o.transform.position.x).OrderBy(x => x));
		// After one frame the box is still at its starting point, and its preset shows only after
		// the second frame.
		Assert.Equal(0, box.transform.position.x);
		Engine.Frame();
		Assert.Equal(new Vector3(2, 4, 0), box.transform.position);
		Assert.Equal(20, box.transform.eulerAngles.y, 3);
		// The jointed objects keep their joints after the move and get new anchors; the lamp's
		// connected anchor is the preset position itself.
		Assert.Equal(1.9f, chandelier.GetComponent<ConfigurableJoint>().anchor.y, 4);
		Assert.Equal(2.3f, hook.GetComponent<HingeJoint>().anchor.y, 4);
		Assert.Equal(new Vector3(2, 4, 0), lamp.GetComponent<HingeJoint>().connectedAnchor);
		// The banshee flag makes the placement bounded rather than fixed: x must land between 0
		// and 3.
		Assert.InRange(banshee.transform.position.x, 0, 3);
	}

	[Fact]
	public void PresetsAreAddedOverwrittenAndLoadedAndAWrongNumberOnlyLogs()
	{
		Engine.Reset();
		FixedAll all = Scene.With<FixedAll>("All");
		FixedPlacement p = Placed("Box");
		// Parented under the FixedAll object, so that all.LoadPosition below also moves this
		// placement.
		p.transform.parent = all.transform;
		p.transform.position = new Vector3(9, 9, 9);
		// addPosition appends the current pose, growing both arrays from 6 to 7, so the new pose
		// is at index 6.
		p.addPosition();
		Assert.Equal(7, p.rots.Length);
		Assert.Equal(new Vector3(9, 9, 9), p.poss[6]);
		p.mod = 1;
		// modifyPosition overwrites the preset at index mod, here 1, with the current pose.
		p.modifyPosition();
		Assert.Equal(new Vector3(9, 9, 9), p.poss[1]);
		all.mod = 3;
		// Loading preset 3 through the parent moves the box to (3, 4, 0).
		all.LoadPosition();
		Assert.Equal(new Vector3(3, 4, 0), p.transform.position);
		StringWriter log = new StringWriter();
		TextWriter output = Console.Out;
		// Console output is captured because the invalid-number message is expected to appear
		// there, and the old writer is restored before any assert can fail.
		Console.SetOut(log);
		p.mod = 7;
		p.modifyPosition();
		// With 7 presets the valid indices are 0 to 6, so 7 and -1 are both rejected. Each logs
		// the message once, and the box stays on preset 3.
		p.loadPosition(-1);
		Console.SetOut(output);
		Assert.Equal(2, log.ToString().Split("Please enter a valid number in the mod value").Length - 1);
		Assert.Equal(new Vector3(3, 4, 0), p.transform.position);
	}

	[Fact]
	public void TheIntroDriftsThenBlowsTheLogoApartAndPlaysTheGoggles()
	{
		Engine.Reset();
		PlayIntroSound.mobile = false; AnimateGoggles.animate = false;
		GameObject logo = Scene.Make("Logo", new Vector3(0, 1.5f, 1)), gameLogo = Scene.Make("GameLogo", new Vector3(0, 0.5f, 1));
		GameObject cubes = Scene.Make("Cubes", Vector3.zero, logo.transform), games = Scene.Make("Games", Vector3.zero, gameLogo.transform);
		// The cube starts kinematic at local (0.3, 0, 0) under a logo at (0, 1.5, 1), which puts
		// it at (0.3, 1.5, 1) in the world.
		Rigidbody block = Scene.Make("Cube", new Vector3(0.3f, 0, 0), cubes.transform).AddComponent<Rigidbody>();
		Scene.Make("Game", new Vector3(-0.3f, 0, 0), games.transform).AddComponent<Rigidbody>().isKinematic = true;
		block.isKinematic = true;
		RandomCamera intro = Scene.Camera(new Vector3(0, 1.48f, -1)).gameObject.AddComponent<RandomCamera>();
		intro._target = Scene.Make("Target", Vector3.zero).transform;
		intro.quabetixLogo = logo.transform; intro.gameLogo = gameLogo.transform;
		intro.cubes = cubes.transform; intro.games = games.transform;
		Animation anim = Scene.Make("Goggles", Vector3.zero).AddComponent<Animation>();
		anim.clip = new AnimationClip();
		anim.gameObject.AddComponent<AnimateGoggles>().anim = anim;
		// At 3.9 s the logo is not yet blown apart: the cube is still kinematic, but the camera
		// has already drifted.
		Engine.Run(3.9f);
		Assert.True(block.isKinematic);
		Assert.NotEqual(new Vector3(0, 1.48f, -1), intro.transform.position);
		Engine.Run(0.2f);
		Assert.False(block.isKinematic);
		Assert.False(block.IsSleeping());
		// The cube must fly straight away from (0, 1.5, 0.9). The offset from there to (0.3, 1.5,
		// 1) is (0.3, 0, 0.1), and the velocity must point the same way to within 0.1 degrees.
		Assert.True(Vector3.Angle(block.velocity, block.transform.position - new Vector3(0, 1.5f, 0.9f)) < 0.1f);
		Assert.True(anim.isPlaying);
		Assert.Equal(WrapMode.Once, anim.clip.wrapMode);
		Engine.Run(5);
		Assert.True(Vector3.Distance(intro.transform.position, new Vector3(0, 0.48f, -1.5f)) < 0.01f);
	}

	[Fact]
	public void EachRunIsCountedAndLoggedInTheDaysLogFile()
	{
		Engine.Reset();
		// A fresh temporary folder keeps log files from elsewhere out of the line count.
		string data = Directory.CreateTempSubdirectory().FullName;
		for (int run = 1; run <= 2; run++)
		{
			// The second run resets the engine but keeps the same data folder, and it is expected
			// to count 2 runs.
			if (run == 2) Engine.Reset();
			Application.platform = RuntimePlatform.Android;
			Application.persistentDataPath = data;
			Scene.With<Analytiks>("Analytics");
			Engine.Frame();
			Assert.Equal(run, Analytiks.runs);
		}
		// The log file is named by the local date in yyyy-MM-dd form under Logs. Two runs leave
		// four lines, and the second run's last line carries the count 2 between tabs.
		string[] lines = File.ReadAllLines(data + "/Logs/" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt");
		Assert.Equal(4, lines.Length);
		Assert.EndsWith("Start Game", lines[2]);
		Assert.Contains("\t2\tDevice: ", lines[3]);
	}
}
