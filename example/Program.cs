// The start: does what Unity's player and the scenes would. It runs the intro scene for 5 s, builds the scene that
// the first argument names (room or settings) and plays the input lines read from standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static class Program
{
    /// <summary>
    /// Every clip is silent mono, 22050 samples at 44100 Hz, so half a second long; only its name
    /// shows in output, when Where reports what a sound plays.
    /// </summary>
    static AudioClip Clip(string name) => AudioClip.Create(name, 22050, 1, 44100, false);
    static Texture2D Texture(string name) => new Texture2D(64, 64) { name = name };

    /// <summary>
    /// The parent is set before localPosition, so the position counts from the parent; with no
    /// parent it is a world position.
    /// </summary>
    static GameObject Make(string name, Vector3 position, Transform parent = null)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent;
        o.transform.localPosition = position;
        return o;
    }

    static void Intro()
    {
        GameObject sound = Make("Intro", Vector3.zero);
        // The AudioSource goes on before PlayIntroSound, whose Start fetches it from the same
        // object and plays it; without it that Start would fail.
        sound.AddComponent<AudioSource>().clip = Clip("intro");
        // The published version is read from this file beside the program, where there is one.
        sound.AddComponent<PlayIntroSound>().versionAddress = "file://" + Application.dataPath + "/version.txt";
        sound.AddComponent<Analytiks>();

        GameObject target = Make("LookAt", Vector3.zero);
        GameObject companyLogo = Make("CompanyLogo", new Vector3(0, 1.5f, 1));
        GameObject gameLogo = Make("GameLogo", new Vector3(0, 0.5f, 1));
        GameObject cubes = Make("Cubes", Vector3.zero, companyLogo.transform);
        GameObject games = Make("Games", Vector3.zero, gameLogo.transform);
        // Both rows hold four children centred on their logo: i = 0 to 3 gives x = -0.3, -0.1, 0.1
        // and 0.3.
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
    }

    static void Settings()
    {
        GUISettingss settings = Make("Settings", Vector3.zero).AddComponent<GUISettingss>();
        // Twelve skins, named after the first twelve entries of LanguageManager.langNames, so that
        // list must hold at least twelve or this line throws.
        settings.skinFlags = Enumerable.Range(0, 12).Select(i => new GUISkin { name = LanguageManager.langNames[i] }).ToArray();
    }

    /// <summary>
    /// Degrees turn from +z toward +x round the vertical axis at height y: 0 gives (0, y, radius),
    /// 90 gives (radius, y, 0), 180 gives (0, y, -radius).
    /// </summary>
    static Vector3 Ring(double degrees, float radius, float y) =>
        new Vector3((float)Math.Sin(degrees * Math.PI / 180) * radius, y, (float)Math.Cos(degrees * Math.PI / 180) * radius);

    // A part that a click or a ray reaches: a collider where it stands, and its sound where it has one.
    static GameObject Solid(string name, Vector3 position, float radius, string sound = null)
    {
        GameObject o = Make(name, position);
        o.AddComponent<SphereCollider>().radius = radius;
        if (sound != null) o.AddComponent<AudioSource>().clip = Clip(sound);
        return o;
    }

    /// <summary>
    /// Every movable prop has this shape: a sphere collider of radius 0.3, a "hit" sound, a
    /// Rigidbody and ObjectControl.
    /// </summary>
    static GameObject Body(string name, Vector3 position)
    {
        GameObject o = Solid(name, position, 0.3f, "hit");
        o.AddComponent<Rigidbody>();
        o.AddComponent<ObjectControl>();
        return o;
    }

    static void Room()
    {
        // The view hangs from a chain: Neck at height 1.5, then Head, then Camera, each placed at
        // the one before it, so turning either parent turns the camera.
        GameObject neck = Make("Neck", new Vector3(0, 1.5f, 0));
        neck.AddComponent<CameraNeck>();
        GameObject head = Make("Head", Vector3.zero, neck.transform);
        head.AddComponent<CameraHead>();
        GameObject camera = Make("Camera", Vector3.zero, head.transform);
        camera.AddComponent<Camera>();
        Animation cameraHit = camera.AddComponent<Animation>();
        cameraHit.clip = new AnimationClip { name = "CameraHit" };

        GameObject control = Make("GameControl", Vector3.zero);
        control.AddComponent<AudioSource>();
        GameControl game = control.AddComponent<GameControl>();
        // fixedLength sets how many presets each findable gets below; the loop after it fills
        // every public AudioClip field of GameControl with a clip named after that field.
        game.fixedLength = 4;
        foreach (var field in typeof(GameControl).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(game, Clip(field.Name));
        // Thirteen props: indexes 0 to 9 become findables, while 10 to 12 (FlareGun, FlareRound,
        // FlashLight) become pickups that RandomPlacement shuffles.
        string[] names = { "Lantern", "Bucket", "Pitchfork", "Saddle", "Horseshoe", "Basket", "Rake", "Kettle", "Rope", "Shovel", "FlareGun", "FlareRound", "FlashLight" };
        List<GameObject> findable = new List<GameObject>(), pickups = new List<GameObject>();
        List<Transform> spots = new List<Transform>();
        for (int i = 0; i < names.Length; i++)
        {
            // The props spread evenly round a ring of radius 3, 360/13 ≈ 27.7 degrees apart; the
            // Lantern stands at 0 and the Rake, index 6, at about 166.2.
            double angle = i * 360.0 / names.Length;
            // The gun, the round and the flashlight lie on a shelf, over the others' heads.
            GameObject o = Body(names[i], Ring(angle, 3, i < 10 ? 1.2f : 2));
            if (i >= 10)
            {
                pickups.Add(o);
                // Each pickup leaves a spot where it starts, named Spot 1 to Spot 3 by i - 9, so
                // RandomPlacement gets exactly as many spots as pickups.
                spots.Add(Make("Spot " + (i - 9), o.transform.position).transform);
                continue;
            }
            findable.Add(o);
            // The presets: a turn further round, nearer and lower with each.
            FixedPlacement preset = o.AddComponent<FixedPlacement>();
            // With fixedLength 4 and the Bucket at 27.7 degrees, preset k = 0 is its start (radius
            // 3, height 1.2) and k = 3 lies at 117.7 degrees, radius 2.1, height 0.6.
            preset.poss = Enumerable.Range(0, game.fixedLength).Select(k => Ring(angle + k * 30, 3 - 0.3f * k, 1.2f - 0.2f * k)).ToArray();
            // Each preset turns a further quarter round the vertical axis: 0, 90, 180 and 270
            // degrees, one rotation for each position.
            preset.rots = Enumerable.Range(0, game.fixedLength).Select(k => Quaternion.Euler(0, k * 90, 0)).ToArray();
        }
        // GameControl sees only the ten findables, never the three pickups.
        game.objs = findable.ToArray();
        RandomPlacement shuffle = control.AddComponent<RandomPlacement>();
        shuffle.objs = pickups.ToArray();
        shuffle.poss = spots.ToArray();
        // Low, and turned from the others, so that no click on a findable or a pickup meets the broom or the candle.
        Body("Broom", Ring(75, 2, 0.5f));
        GameObject candle = Body("Candle 1", Ring(10, 2, 0.8f));
        // The MeshRenderer is what makes the frame loop send the candle visibility messages as it
        // enters or leaves the camera's screen.
        candle.AddComponent<MeshRenderer>();
        Light flame = Make("Candle Light", new Vector3(0, 0.2f, 0), candle.transform).AddComponent<Light>();
        CandleLight flicker = flame.gameObject.AddComponent<CandleLight>();
        flicker.minIntensity = 0.5f; flicker.maxIntensity = 1.5f; flicker.perlinX = 0.3f;

        GameGUI hud = control.AddComponent<GameGUI>();
        hud.gunOff = Texture("GunOff"); hud.gunOn = Texture("GunOn");
        // Ten round textures, Rounds0 to Rounds9, and below one game-over texture for each
        // language name, in langNames order.
        hud.flares = Enumerable.Range(0, 10).Select(i => Texture("Rounds" + i)).ToArray();
        hud.timerGrey = Texture("TimerGrey"); hud.timerRed = Texture("TimerRed");
        hud.zoomPlus = Texture("ZoomPlus"); hud.zoomMinus = Texture("ZoomMinus");
        hud.overlay = Texture("Guide");
        hud.gameovers = LanguageManager.langNames.Select(n => Texture("GameOver " + n)).ToArray();

        GameObject flare = Make("Flare", Vector3.zero);
        flare.AddComponent<AudioSource>().clip = Clip("flare");
        // Its sparks and light are off until a shot.
        ParticleSystem.EmissionModule sparks = flare.AddComponent<ParticleSystem>().emission;
        sparks.enabled = false;
        flare.AddComponent<Light>().enabled = false;
        FlareControl flares = flare.AddComponent<FlareControl>();
        flares.head = head.transform;
        flares.flaregun = Make("Gun", new Vector3(0.2f, -0.2f, 0.4f), head.transform).transform;
        flares.flaregun.localEulerAngles = new Vector3(334, 180, 0);
        flares.hammer = Make("Hammer", Vector3.zero, flares.flaregun).transform;

        // The flashlight that the head holds, lowered until it is found, with its two lights off.
        Transform torch = Make("Torch", new Vector3(-0.166f, -0.418f, 0.506f), head.transform).transform;
        torch.localEulerAngles = new Vector3(334.231f, 183, 0.222f);
        GameObject torchLight = Make("Torch Light", Vector3.zero, torch);
        // The four lights that Faster Render reaches: the two lamps (set below), then the flashlight's two.
        Light[] lights = { null, null, torchLight.AddComponent<Light>(), Make("Torch Glow", Vector3.zero, torchLight.transform).AddComponent<Light>() };
        // Deactivating Torch Light after its lights are made also leaves Torch Glow, its child,
        // inactive in the hierarchy.
        torchLight.SetActive(false);
        for (int i = 0; i < 2; i++)
        {
            // The two lamps stand opposite each other, at 45 and 225 degrees, radius 2.5 and
            // height 2.6; each switch sits 0.8 below its lamp with a collider of radius 0.15.
            GameObject lamp = Make(i == 0 ? "Lamp" : "Lamp 2", Ring(45 + 180 * i, 2.5f, 2.6f));
            SwitchControl lightSwitch = Solid("Switch" + (i + 1), Ring(45 + 180 * i, 2.5f, 1.8f), 0.15f).AddComponent<SwitchControl>();
            // The same assignment stores the lamp's light in lights[0] or lights[1].
            lightSwitch.myLight = lights[i] = lamp.AddComponent<Light>();
            lightSwitch.lampRenderer = lamp.AddComponent<MeshRenderer>();
            lightSwitch.lampOn = new Material { name = "Lamp On" };
            // The off material also goes on the lamp's renderer, so each lamp starts showing off.
            lightSwitch.lampOff = lightSwitch.lampRenderer.material = new Material { name = "Lamp Off" };
            lightSwitch.stick = Make("Lever " + (i + 1), Vector3.zero, lightSwitch.transform).transform;
            // Both switches hold the same torch and the same torch light.
            lightSwitch.flashlight = torch;
            lightSwitch.flLight = torchLight;
        }
        // Only the first lamp is named exactly "Lamp" (the other is "Lamp 2"), so Find gives that
        // one, and only it gets BounceLight.
        GameObject.Find("Lamp").AddComponent<BounceLight>();

        // Doors stand at 90, 180 and 270 degrees, radius 4.5, each with a half-unit collider and
        // its own sound; only Puerta 3 has xaxis set.
        Solid("Puerta 1", Ring(90, 4.5f, 1.9f), 0.5f, "door").AddComponent<AnimateDoor>();
        Solid("Puerta 3", Ring(180, 4.5f, 1.9f), 0.5f, "door").AddComponent<AnimateDoor>().xaxis = true;
        Solid("Cell Door", Ring(270, 4.5f, 1.9f), 0.5f, "cell door").AddComponent<AnimateCellDoor>();

        // The ghost is a child of the camera, so it keeps four units along the camera's negative
        // local z as the view turns.
        GameObject ghost = Make("Ghost", new Vector3(0, 0, -4), camera.transform);
        ghost.AddComponent<AudioSource>().clip = Clip("ghost");
        GhostControl scare = ghost.AddComponent<GhostControl>();
        scare.anim = ghost.AddComponent<Animation>();
        scare.anim.clip = new AnimationClip { name = "idle" };
        scare.scareSound = Clip("scare");
        scare.camerAnim = cameraHit;

        // The banshee stands on the floor: its collider reaches from its feet to the point above them that it looks from.
        // It waits below the room, where no view sees it, until its preset places it where no body hides its head.
        GameObject banshee = Solid("Banshee", new Vector3(0, -5, 0), 0.9f, "scream");
        // Radius 0.9 around a centre 0.8 up spans from 0.1 below the feet to 1.7 above them.
        banshee.GetComponent<SphereCollider>().center = new Vector3(0, 0.8f, 0);
        BansheeControl scream = banshee.AddComponent<BansheeControl>();
        scream.anim = banshee.AddComponent<Animation>();
        scream.anim.clip = new AnimationClip { name = "idle" };
        scream.bansheRenderer = banshee.AddComponent<SkinnedMeshRenderer>();
        scream.matoff = scream.bansheRenderer.material = new Material { name = "Banshee Dark" };
        scream.maton = new Material { name = "Banshee Lit" };
        FixedPlacement stands = banshee.AddComponent<FixedPlacement>();
        stands.banshee = true;
        // Four stands on an outer ring of radius 5 at floor height, at 45, 130, 240 and 325
        // degrees; rots is built from poss, so there is always one rotation per stand, all
        // unrotated.
        stands.poss = new[] { 45, 130, 240, 325 }.Select(a => Ring(a, 5, 0)).ToArray();
        stands.rots = stands.poss.Select(p => Quaternion.identity).ToArray();

        GameObject ambient = Make("Ambient", new Vector3(4, 2, 0));
        ambient.AddComponent<AudioSource>();
        ambient.AddComponent<RandomSounds>().sounds = new[] { Clip("wind"), Clip("creak") };

        FasterRender quality = control.AddComponent<FasterRender>();
        quality.lamp1 = lights[0]; quality.lamp2 = lights[1]; quality.flight1 = lights[2]; quality.flight2 = lights[3];
        quality.dust = Make("Dust", new Vector3(0, 1.5f, 0));
        quality.dust.AddComponent<ParticleSystem>();
        quality.vlr = camera.AddComponent<VolumetricLightRenderer>();

        GameObject touch = Make("Touch Controls", Vector3.zero);
        touch.AddComponent<AudioSource>();
        MobileControls stick = touch.AddComponent<MobileControls>();
        stick.stickBase = Texture("StickBase"); stick.stickHead = Texture("StickHead");
        stick.skinRest = new GUISkin();
        stick.clickSound = Clip("click");
    }

    /// <summary>
    /// Two decimals, space separated: (1, 0.5, -2) prints as "1.00 0.50 -2.00".
    /// </summary>
    static string V(Vector3 v) => $"{v.x:0.00} {v.y:0.00} {v.z:0.00}";

    // Where an object stands, whether its light is on, the clip its sound plays and its body's velocity.
    static void Where(string name)
    {
        GameObject o = GameObject.Find(name);
        if (o == null) { Console.WriteLine(name + " is not here"); return; }
        string line = name + ": position " + V(o.transform.position) + ", rotation " + V(o.transform.eulerAngles);
        Light light = o.GetComponent<Light>();
        // The light part shows its state and intensity to two decimals, such as "light off 1.00".
        if (light != null) line += ", light " + (light.enabled ? "on " : "off ") + light.intensity.ToString("0.00");
        AudioSource sound = o.GetComponent<AudioSource>();
        // A sound is reported only while it plays, and then by its clip's name.
        if (sound != null && sound.isPlaying) line += ", playing " + sound.clip.name;
        Rigidbody body = o.GetComponent<Rigidbody>();
        if (body != null) line += ", velocity " + V(body.velocity);
        Console.WriteLine(line);
    }

    /// <summary>
    /// Prints only what the last frame drew, since each frame clears GUI.drawn before its OnGUI
    /// pass. Entries with no text are dropped unless they are sliders; labels, buttons and textures
    /// show their text, other kinds add " = " and their value, and Distinct removes repeated lines.
    /// Then come the shared statics and any level or address that was requested.
    /// </summary>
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

    /// <summary>
    /// Two frames: the first sees the button go down and sends OnMouseDown to what the camera's ray
    /// hits, the second sees it go up and sends OnMouseUp to that same object.
    /// </summary>
    static void Click(Vector3 at)
    {
        Input.mousePosition = at;
        Input.SetMouseButton(0, true);
        Engine.Frame();
        Input.SetMouseButton(0, false);
        Engine.Frame();
    }

    // What a level load does: the scene that runs goes, the game's statics stay, and the named one is built.
    static void Load(string scene)
    {
        // Unloading before building removes the old scene's objects and coroutines; the frame
        // after building runs the new behaviours' Start.
        Engine.Unload();
        if (scene == "settings") Settings(); else Room();
        Engine.Frame();
    }

    static void Main(string[] args)
    {
        // An optional second argument names a platform, such as Android; it is set before any
        // frame runs, so PlayIntroSound's Start sees it when it sets mobile.
        if (args.Length > 1) Application.platform = Enum.Parse<RuntimePlatform>(args[1]);
        Intro();
        // Five seconds at the default 0.02 step is about 250 frames of intro.
        Engine.Run(5);
        Load(args.Length > 0 ? args[0] : "room");
        // Touches held between input lines, keyed by finger id.
        Dictionary<int, Touch> fingers = new Dictionary<int, Touch>();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Repeated spaces fall away, and rest is every word after the command joined by single
            // spaces, so object names that contain spaces can be given.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string rest = string.Join(" ", words.Skip(1));
            switch (words[0])
            {
                case "wait": Engine.Run(float.Parse(words[1])); break;
                case "show": Show(); break;
                case "key":
                    // The key is held and newly down for exactly one frame, then released before
                    // the next.
                    Input.SetKey(Enum.Parse<KeyCode>(words[1]), true);
                    Engine.Frame();
                    Input.SetKey(Enum.Parse<KeyCode>(words[1]), false);
                    break;
                // All words but the last make the axis name, and the last is its value; no frame
                // runs, and the value stays until it is set again.
                case "axis": Input.SetAxis(string.Join(" ", words.Skip(1).SkipLast(1)), float.Parse(words.Last())); break;
                // Two numbers are screen coordinates; anything else falls to the next case, which
                // reads it as an object name.
                case "click" when words.Length == 3 && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y):
                    Click(new Vector3(x, y, 0));
                    break;
                case "click":
                    GameObject o = GameObject.Find(rest);
                    // The object's world position is projected by the main camera; a point behind
                    // it (z not positive) or off the screen counts as not in view, and no click
                    // happens.
                    Vector3 p = o == null ? Vector3.zero : Camera.main.WorldToScreenPoint(o.transform.position);
                    if (o == null || p.z <= 0 || p.x < 0 || p.x > Screen.width || p.y < 0 || p.y > Screen.height)
                        Console.WriteLine(rest + " is not in view");
                    else
                        Click(new Vector3(p.x, p.y, 0));
                    break;
                case "where": Where(rest); break;
                case "drag":
                    // Four numbers give the start x and y, then the end x and y. The button goes
                    // down at the start, six frames move it in fifths to the end, and one more
                    // frame releases it: "drag 100 0 200 0" visits x = 100, 120, 140, 160, 180,
                    // 200.
                    float[] at = words.Skip(1).Select(float.Parse).ToArray();
                    Input.SetMouseButton(0, true);
                    for (int step = 0; step <= 5; step++)
                    {
                        Input.mousePosition = Vector3.Lerp(new Vector3(at[0], at[1], 0), new Vector3(at[2], at[3], 0), step / 5f);
                        Engine.Frame();
                    }
                    Input.SetMouseButton(0, false);
                    Engine.Frame();
                    break;
                case "hit":
                    // The host's physics: the object struck at that speed, then resting on what it hit.
                    string struckName = string.Join(" ", words.Skip(1).SkipLast(1));
                    GameObject struck = GameObject.Find(struckName);
                    if (struck == null) { Console.WriteLine(struckName + " is not here"); break; }
                    // The last word is the speed: "hit Broom 3" sends OnCollisionEnter with a
                    // velocity of (0, 3, 0), then OnCollisionStay with no argument.
                    struck.SendMessage("OnCollisionEnter", new Collision(Vector3.up * float.Parse(words.Last())));
                    struck.SendMessage("OnCollisionStay");
                    break;
                case "load": Load(rest); break;
                case "touch" or "lift":
                    // A finger goes down (Began) or moves (Moved) where it is down, or lifts (Ended), for one frame.
                    int id = int.Parse(words[1]);
                    bool down = fingers.TryGetValue(id, out Touch finger);
                    // Lifting a finger that is not down does nothing, and no frame runs.
                    if (words[0] == "lift" && !down) break;
                    finger.fingerId = id;
                    finger.phase = words[0] == "lift" ? TouchPhase.Ended : down ? TouchPhase.Moved : TouchPhase.Began;
                    if (words[0] == "touch")
                    {
                        Vector2 to = new Vector2(float.Parse(words[2]), float.Parse(words[3]));
                        // For example, "touch 0 100 100" begins with delta 0, "touch 0 120 100"
                        // then moves with delta (20, 0), and "lift 0" ends it, so it is dropped
                        // after that frame.
                        finger.deltaPosition = down ? to - finger.position : Vector2.zero;
                        finger.position = to;
                    }
                    fingers[id] = finger;
                    Input.SetTouches(fingers.Values.ToArray());
                    Engine.Frame();
                    // Then the fingers stay down, still, until they move or lift.
                    foreach (Touch held in fingers.Values.ToArray())
                        if (held.phase == TouchPhase.Ended) fingers.Remove(held.fingerId);
                        else fingers[held.fingerId] = new Touch { fingerId = held.fingerId, phase = TouchPhase.Stationary, position = held.position };
                    Input.SetTouches(fingers.Values.ToArray());
                    break;
                default: Console.WriteLine("unknown input: " + line); break;
            }
        }
        // Once input ends, frames run for up to 600 s (30000 frames) until something asks for a
        // level load, then the screen is shown a last time.
        for (float end = Time.time + 600; Application.loadedLevelName == null && Time.time < end;) Engine.Frame();
        Show();
    }
}
