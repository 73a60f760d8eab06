// The start: does what Unity's player and the scenes would. It runs the intro scene for 5 s, builds the scene that
// the first argument names (room or settings) and plays the input lines read from standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

static class Program
{
    static AudioClip Clip(string name) => AudioClip.Create(name, 22050, 1, 44100, false);
    static Texture2D Texture(string name) => new Texture2D(64, 64) { name = name };

    static GameObject Make(string name, Vector3 position, Transform parent = null)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent;
        o.transform.localPosition = position;
        return o;
    }

    static List<GameObject> Intro()
    {
        GameObject sound = Make("Intro", Vector3.zero);
        sound.AddComponent<AudioSource>().clip = Clip("intro");
        // The published version is read from this file beside the program, where there is one.
        sound.AddComponent<PlayIntroSound>().versionAddress = "file://" + Application.dataPath + "/version.txt";
        sound.AddComponent<Analytiks>();

        GameObject target = Make("LookAt", Vector3.zero);
        GameObject companyLogo = Make("CompanyLogo", new Vector3(0, 1.5f, 1));
        GameObject gameLogo = Make("GameLogo", new Vector3(0, 0.5f, 1));
        GameObject cubes = Make("Cubes", Vector3.zero, companyLogo.transform);
        GameObject games = Make("Games", Vector3.zero, gameLogo.transform);
        for (int i = 0; i < 4; i++)
        {
            Make("Cube " + i, new Vector3(i * 0.2f - 0.3f, 0, 0), cubes.transform).AddComponent<Rigidbody>().isKinematic = true;
            Make("Game " + i, new Vector3(i * 0.2f - 0.3f, 0, 0), games.transform).AddComponent<Rigidbody>().isKinematic = true;
        }
        GameObject camera = Make("Camera", new Vector3(0, 1.48f, -1));
        camera.AddComponent<Camera>();
        RandomCamera intro = camera.AddComponent<RandomCamera>();
        intro._target = target.transform;
        intro.quabetixLogo = companyLogo.transform;
        intro.gameLogo = gameLogo.transform;
        intro.cubes = cubes.transform;
        intro.games = games.transform;
        intro.vlr = camera.AddComponent<VolumetricLightRenderer>();

        GameObject goggles = Make("Goggles", Vector3.zero);
        Animation anim = goggles.AddComponent<Animation>();
        anim.clip = new AnimationClip { name = "Goggles" };
        goggles.AddComponent<AnimateGoggles>().anim = anim;
        return new List<GameObject> { sound, target, companyLogo, gameLogo, camera, goggles };
    }

    static void Settings()
    {
        GUISettingss settings = Make("Settings", Vector3.zero).AddComponent<GUISettingss>();
        settings.skinFlags = Enumerable.Range(0, 12).Select(i => new GUISkin { name = LanguageManager.langNames[i] }).ToArray();
    }

    static void Room()
    {
        GameObject neck = Make("Neck", new Vector3(0, 1.5f, 0));
        neck.AddComponent<CameraNeck>();
        GameObject head = Make("Head", Vector3.zero, neck.transform);
        head.AddComponent<CameraHead>();
        Make("Camera", Vector3.zero, head.transform).AddComponent<Camera>();

        GameObject control = Make("GameControl", Vector3.zero);
        control.AddComponent<AudioSource>();
        GameControl game = control.AddComponent<GameControl>();
        game.fixedLength = 4;
        foreach (var field in typeof(GameControl).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(game, Clip(field.Name));
        string[] names = { "Lantern", "Bucket", "Pitchfork", "Saddle", "Horseshoe", "Basket", "Rake", "Kettle", "Rope", "Shovel", "FlareGun", "FlareRound" };
        List<GameObject> findable = new List<GameObject>();
        for (int i = 0; i < names.Length; i++)
        {
            double angle = i * Math.PI * 2 / names.Length;
            GameObject o = Make(names[i], new Vector3((float)Math.Sin(angle) * 3, 1.2f, (float)Math.Cos(angle) * 3));
            o.AddComponent<SphereCollider>().radius = 0.3f;
            o.AddComponent<AudioSource>().clip = Clip("hit");
            o.AddComponent<Rigidbody>();
            o.AddComponent<ObjectControl>();
            if (i < 10) findable.Add(o);
        }
        game.objs = findable.ToArray();

        GameGUI hud = control.AddComponent<GameGUI>();
        hud.gunOff = Texture("GunOff"); hud.gunOn = Texture("GunOn");
        hud.flares = Enumerable.Range(0, 10).Select(i => Texture("Rounds" + i)).ToArray();
        hud.timerGrey = Texture("TimerGrey"); hud.timerRed = Texture("TimerRed");
        hud.zoomPlus = Texture("ZoomPlus"); hud.zoomMinus = Texture("ZoomMinus");
        hud.overlay = Texture("Guide");
        hud.gameovers = LanguageManager.langNames.Select(n => Texture("GameOver " + n)).ToArray();

        GameObject flare = Make("Flare", Vector3.zero);
        flare.AddComponent<AudioSource>().clip = Clip("flare");
        flare.AddComponent<ParticleSystem>();
        flare.AddComponent<Light>();
        FlareControl flares = flare.AddComponent<FlareControl>();
        flares.head = head.transform;
        flares.flaregun = Make("Gun", new Vector3(0.2f, -0.2f, 0.4f), head.transform).transform;
        flares.flaregun.localEulerAngles = new Vector3(300, 0, 0);
        flares.hammer = Make("Hammer", Vector3.zero, flares.flaregun).transform;
    }

    static void Show()
    {
        Console.WriteLine("--- screen ---");
        foreach (string line in GUI.drawn.Where(d => d.text != string.Empty || d.kind == "HorizontalSlider")
                     .Select(d => d.kind == "Label" || d.kind == "Button" || d.kind == "DrawTexture" ? d.kind + ": " + d.text : d.kind + ": " + d.text + " = " + d.value).Distinct())
            Console.WriteLine(line);
        Console.WriteLine("score: " + GUISettingss.score);
        Console.WriteLine("to find: " + GameControl.toFind);
        if (Application.loadedLevelName != null) Console.WriteLine("level loaded: " + Application.loadedLevelName);
        if (Application.openedURL != null) Console.WriteLine("address opened: " + Application.openedURL);
    }

    static void Click(Vector3 at)
    {
        Input.mousePosition = at;
        Input.SetMouseButton(0, true);
        Engine.Frame();
        Input.SetMouseButton(0, false);
        Engine.Frame();
    }

    static void Main(string[] args)
    {
        List<GameObject> intro = Intro();
        Engine.Run(5);
        foreach (GameObject o in intro) Object.Destroy(o);
        Engine.Frame();
        if (args.Length > 0 && args[0] == "settings") Settings(); else Room();
        Engine.Frame();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string rest = string.Join(" ", words.Skip(1));
            switch (words[0])
            {
                case "wait": Engine.Run(float.Parse(words[1])); break;
                case "show": Show(); break;
                case "key":
                    Input.SetKey(Enum.Parse<KeyCode>(words[1]), true);
                    Engine.Frame();
                    Input.SetKey(Enum.Parse<KeyCode>(words[1]), false);
                    break;
                case "axis": Input.SetAxis(string.Join(" ", words.Skip(1).SkipLast(1)), float.Parse(words.Last())); break;
                case "click" when words.Length == 3 && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y):
                    Click(new Vector3(x, y, 0));
                    break;
                case "click":
                    GameObject o = GameObject.Find(rest);
                    Vector3 p = o == null ? Vector3.zero : Camera.main.WorldToScreenPoint(o.transform.position);
                    if (o == null || p.z <= 0 || p.x < 0 || p.x > Screen.width || p.y < 0 || p.y > Screen.height)
                        Console.WriteLine(rest + " is not in view");
                    else
                        Click(new Vector3(p.x, p.y, 0));
                    break;
                default: Console.WriteLine("unknown input: " + line); break;
            }
        }
        for (float end = Time.time + 600; Application.loadedLevelName == null && Time.time < end;) Engine.Frame();
        Show();
    }
}
