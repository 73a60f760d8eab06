using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What a test's scene holds, made as the example makes it, and the host's clicks.
static class Scene
{
	public static AudioClip Clip(string name, float seconds = 0.5f) => AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);

	public static GameObject Make(string name, Vector3 position, Transform parent = null)
	{
		GameObject o = new GameObject(name);
		o.transform.parent = parent;
		o.transform.localPosition = position;
		return o;
	}

	public static T With<T>(string name, Vector3 position = default) where T : Component, new() => Make(name, position).AddComponent<T>();

	public static Camera Camera(Vector3 position = default) => With<Camera>("Camera", position);

	// A findable object with a body, a collider and a sound, as the room's are.
	public static ObjectControl Findable(string name, Vector3 position)
	{
		GameObject o = Make(name, position);
		o.AddComponent<SphereCollider>().radius = 0.2f;
		o.AddComponent<AudioSource>().clip = Clip("hit");
		o.AddComponent<Rigidbody>();
		return o.AddComponent<ObjectControl>();
	}

	public static Texture2D Texture(string name) => new Texture2D(1, 1) { name = name };

	// The round's control with its sounds and ten objects in a row in front of a camera at the origin.
	public static GameControl Round(int level = 0)
	{
		GUISettingss.selectionLevel = level; GUISettingss.relaxMode = false; GUISettingss.volumeFX = 1;
		GUIAbout.unlocked = false; GUIAbout.koins = 0;
		SwitchControl.lightsOn = 0; SwitchControl.flfound = false;
		FlareControl.gun = false; FlareControl.rounds = 0; FlareControl.flareRect = default;
		GameControl.playswitch = GameControl.playflight = false;
		GameGUI.buttonsize = 200;
		Camera();
		GameObject control = Make("GameControl", Vector3.zero);
		control.AddComponent<AudioSource>();
		GameControl game = control.AddComponent<GameControl>();
		game.fixedLength = 4;
		foreach (var field in typeof(GameControl).GetFields())
			if (field.FieldType == typeof(AudioClip)) field.SetValue(game, Clip(field.Name));
		game.objs = new GameObject[10];
		for (int i = 0; i < 10; i++)
			game.objs[i] = Findable("Object " + i, new Vector3(i * 0.5f - 2.25f, 0, 5)).gameObject;
		return game;
	}

	public static void Click(Vector3 screenPoint, bool release = true)
	{
		Input.mousePosition = screenPoint;
		Input.SetMouseButton(0, true);
		Engine.Frame();
		if (!release) return;
		Input.SetMouseButton(0, false);
		Engine.Frame();
	}

	public static void Click(GameObject o, bool release = true) => Click(UnityEngine.Camera.main.WorldToScreenPoint(o.transform.position), release);

	// A click at a point of the 1280-unit GUI canvas (origin top left) on a screen of any width.
	public static void ClickCanvas(float x, float y)
	{
		float scale = Screen.width < 1280 ? Screen.width / 1280f : 1;
		Click(new Vector3(x * scale, Screen.height - y * scale, 0));
	}

	public static AudioClip Playing(GameObject o) => o.GetComponent<AudioSource>().isPlaying ? o.GetComponent<AudioSource>().clip : null;
}
