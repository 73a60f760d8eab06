/*
 * Checks the camera rig under desktop axes, keys and mouse, and under touch on a mobile platform.
 * Rig builds the neck at height 1.5, the head as its child and the camera under the head, then
 * draws one frame so the components start before any input is set. The neck carries turning and
 * height, and the head carries tilt and sideways lean, so the tests read yaw and y from the neck
 * and pitch and local x from the head. Input, platform and the mobile flag are statics, so each
 * test sets them itself.
 */
using UnityEngine;
using Xunit;

public class View
{
	static Transform Rig()
	{
		GameObject neck = Scene.Make("Neck", new Vector3(0, 1.5f, 0));
		neck.AddComponent<CameraNeck>();
		GameObject head = Scene.Make("Head", Vector3.zero, neck.transform);
		head.AddComponent<CameraHead>();
		Scene.Make("Camera", Vector3.zero, head.transform).AddComponent<Camera>();
		Engine.Frame();
		return head.transform;
	}

	/// <summary>
	/// eulerAngles.x lies in 0 to 360, so angles over 180 are shifted down by 360; 330 becomes -30,
	/// putting tilt in both directions on one signed scale.
	/// </summary>
	static float Pitch(Transform t) => t.eulerAngles.x > 180 ? t.eulerAngles.x - 360 : t.eulerAngles.x;

	[Fact]
	public void TheDesktopViewTurnsRisesTiltsAndLeans()
	{
		Engine.Reset();
		PlayIntroSound.mobile = false;
		Transform head = Rig(), neck = head.parent;
		float heading = neck.eulerAngles.y;
		// Any turning input is expected to reset GhostControl.idletime to 0.
		GhostControl.idletime = 5;
		Input.SetAxis("Horizontal Rotation", 1);
		Engine.Run(1);
		Assert.Equal(0, GhostControl.idletime);
		// The three one-second runs are expected to turn the neck 30 degrees plain, 60 with
		// LeftShift held and 120 through Mouse X while Mouse Rotation is held; the sum is taken
		// mod 360 because eulerAngles wraps.
		Input.SetKey(KeyCode.LeftShift, true);
		Engine.Run(1);
		Input.SetKey(KeyCode.LeftShift, false);
		Input.SetAxis("Horizontal Rotation", 0);
		Input.SetAxis("Mouse Rotation", 1);
		Input.SetAxis("Mouse X", 1);
		Engine.Run(1);
		Assert.Equal((heading + 30 + 60 + 120) % 360, neck.eulerAngles.y, 0);
		Input.SetAxis("Mouse Rotation", 0);

		// Two seconds up must leave the neck at 2.5 and two seconds down at 0.7; once the axis is
		// released the neck moves back up, landing between 1.1 and 1.3 a second later.
		Input.SetAxis("Vertical Slide", 1);
		Engine.Run(2);
		Assert.Equal(2.5f, neck.position.y);
		Input.SetAxis("Vertical Slide", -1);
		Engine.Run(2);
		Assert.Equal(0.7f, neck.position.y);
		Input.SetAxis("Vertical Slide", 0);
		Engine.Run(1);
		Assert.InRange(neck.position.y, 1.1f, 1.3f);

		// An axis of -1 is expected to tilt to +30 pitch in one second; the sideways slide leans
		// the head to local x 1 and, once released, brings it part way back, to 0.3 to 0.4.
		Input.SetAxis("Vertical Rotation", -1);
		Engine.Run(1);
		Assert.Equal(30, Pitch(head), 0);
		Input.SetAxis("Horizontal Slide", 1);
		Engine.Run(2);
		Assert.Equal(1, head.localPosition.x);
		Input.SetAxis("Horizontal Slide", 0);
		Engine.Run(1);
		Assert.InRange(head.localPosition.x, 0.3f, 0.4f);
	}

	[Fact]
	public void TheHeadNeverTiltsPastItsLimits()
	{
		Engine.Reset();
		PlayIntroSound.mobile = false;
		Transform head = Rig();
		Input.SetAxis("Mouse Rotation", 1);
		Input.SetAxis("Mouse Y", 1);
		// Mouse Y held up must stop near the -60 limit, allowing up to 2.5 degrees of overshoot;
		// held down it must stop near +40, and the key axis must keep the same -60 limit.
		Engine.Run(2);
		Assert.InRange(Pitch(head), -62.5f, -60);
		Input.SetAxis("Mouse Y", -1);
		Engine.Run(3);
		Assert.InRange(Pitch(head), 40, 42.5f);
		Input.SetAxis("Mouse Rotation", 0);
		Input.SetAxis("Vertical Rotation", 1);
		Engine.Run(5);
		Assert.InRange(Pitch(head), -60.7f, -60);
	}

	/// <summary>
	/// delta defaults to zero for touches that do not move.
	/// </summary>
	static Touch Finger(int id, TouchPhase phase, Vector2 at, Vector2 delta = default) =>
		new Touch { fingerId = id, phase = phase, position = at, deltaPosition = delta };

	[Fact]
	public void TouchMovesTheViewAndATapWhileTheStickIsHeldPicks()
	{
		Engine.Reset();
		// The Android platform must set PlayIntroSound.mobile after the first frame, while the
		// version address points at a missing file.
		Application.platform = RuntimePlatform.Android;
		GUISettingss.score = 5; GameControl.toFind = "Lantern";
		Scene.With<AudioSource>("Intro").gameObject.AddComponent<PlayIntroSound>().versionAddress = "file:///nowhere";
		Transform head = Rig(), neck = head.parent;
		MobileControls controls = Scene.With<AudioSource>("Controls").gameObject.AddComponent<MobileControls>();
		controls.clickSound = Scene.Clip("click");
		controls.stickHead = new Texture2D(1, 1) { name = "Head" };
		// The Lantern sits 5 units straight ahead and the Bucket one unit to its right, so each
		// has its own screen point.
		ObjectControl lantern = Scene.Findable("Lantern", Vector3.zero), bucket = Scene.Findable("Bucket", Vector3.zero);
		lantern.transform.position = head.position + neck.forward * 5;
		bucket.transform.position = head.position + neck.forward * 5 + neck.right;
		Engine.Frame();
		Assert.True(PlayIntroSound.mobile);

		// A touch at (190, 630) on the stick must read as full moveX, lean the head to 1 and raise
		// the neck to 2.5 in two seconds, with the stick head drawn 89 to 90 from the left.
		Vector2 stick = new Vector2(190, 630);
		Input.SetTouches(Finger(0, TouchPhase.Began, stick));
		Engine.Run(2);
		Assert.Equal(1, MobileControls.moveX);
		Assert.Equal(1, head.localPosition.x);
		Assert.Equal(2.5f, neck.position.y);
		Assert.InRange(GUI.drawn.Find(d => d.text == "Head").rect.x, 89, 90);

		Vector2 bucketAt = Camera.main.WorldToScreenPoint(bucket.transform.position);
		// A second finger starting on the Bucket, which is not the wanted object, must lower the
		// score from 5 to 4 and play the click.
		Input.SetTouches(Finger(0, TouchPhase.Stationary, stick), Finger(1, TouchPhase.Began, bucketAt));
		Engine.Frame();
		Assert.Equal(4, GUISettingss.score);
		Assert.True(controls.GetComponent<AudioSource>().isPlaying);
		// The heading is taken after the tap, so only the drag is measured: 9.8 degrees over 49
		// frames is 0.2 degrees per frame for a 10-pixel delta.
		float heading = neck.eulerAngles.y;
		Input.SetTouches(Finger(0, TouchPhase.Stationary, stick), Finger(1, TouchPhase.Moved, bucketAt, new Vector2(10, 0)));
		Engine.Run(1);
		// 49 frames: in the first, the neck turns before the controls read the slide.
		Assert.Equal(9.8f, (neck.eulerAngles.y - heading + 360) % 360, 1);
		Input.SetTouches(Finger(0, TouchPhase.Stationary, stick), Finger(1, TouchPhase.Ended, bucketAt));
		Engine.Frame();

		// A new finger on the Lantern finds it, clearing toFind and raising the score from 4 to
		// 34.
		Input.SetTouches(Finger(0, TouchPhase.Stationary, stick), Finger(2, TouchPhase.Began, Camera.main.WorldToScreenPoint(lantern.transform.position)));
		Engine.Frame();
		Assert.Equal(string.Empty, GameControl.toFind);
		Assert.Equal(34, GUISettingss.score);

		// Holding (140, 520) must bring the neck down to 0.5 within four seconds; lifting every
		// finger zeroes both move values.
		Input.SetTouches(Finger(0, TouchPhase.Stationary, new Vector2(140, 520)));
		Engine.Run(4);
		Assert.Equal(0.5f, neck.position.y);
		Input.SetTouches();
		Engine.Frame();
		Assert.Equal(0, MobileControls.moveX + MobileControls.moveY);

		// After the resize Start is run again, and a touch at (340, 1160) must still read as full
		// moveX.
		Screen.SetResolution(2560, 1440, false);
		controls.Start();
		Input.SetTouches(Finger(0, TouchPhase.Began, new Vector2(340, 1160)));
		Engine.Frame();
		Assert.Equal(1, MobileControls.moveX);
		// Platform and mobile are statics, so they are set back for later tests.
		Application.platform = RuntimePlatform.LinuxPlayer;
		PlayIntroSound.mobile = false;
	}
}
