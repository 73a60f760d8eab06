// Engine stand-in (Unity is not rebuilt): the host part that runs the frames as Unity's player would, and the
// engine's time, input, screen, application, log, saved settings, device facts and random numbers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<(Object obj, float time)> timedDestroy = new List<(Object, float)>();
        internal static int frameCount;
        static GameObject mouseTarget;
        static readonly HashSet<GameObject> seen = new HashSet<GameObject>();

        // Under Unity's runtime the Personal folder is the home folder; .NET on Linux reads it from XDG_DOCUMENTS_DIR.
        static Engine() => Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));

        static IEnumerable<MonoBehaviour> Behaviours() => objects.ToArray()
            .Where(o => !o.destroyed && o.activeInHierarchy)
            .SelectMany(o => o.components.ToArray()).OfType<MonoBehaviour>();

        /// <summary>
        /// Each frame here runs only Start, mouse messages, Update, coroutines, visibility messages
        /// and one OnGUI pass per behaviour; unlike Unity, there is no FixedUpdate, LateUpdate or
        /// physics step, and OnGUI runs once per frame rather than once per GUI event.
        /// </summary>
        public static void Frame(float deltaTime = 0.02f)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            foreach (MonoBehaviour b in Behaviours().ToArray())
                if (b.enabled && !b.started && !b.destroyed)
                {
                    b.started = true;
                    if (Call(b, "Start") is System.Collections.IEnumerator routine) b.StartCoroutine(routine);
                }

            if (Input.GetMouseButtonDown(0))
            {
                mouseTarget = null;
                RaycastHit hit;
                if (Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity))
                    mouseTarget = hit.transform.gameObject;
                mouseTarget?.SendMessage("OnMouseDown");
            }
            else if (Input.GetMouseButton(0)) { if (mouseTarget) mouseTarget.SendMessage("OnMouseDrag"); }
            else if (Input.GetMouseButtonUp(0) && mouseTarget) { mouseTarget.SendMessage("OnMouseUp"); mouseTarget = null; }

            foreach (MonoBehaviour b in Behaviours().ToArray())
                if (b.enabled && b.started && !b.destroyed) Call(b, "Update");

            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.Ready) c.Step();
            coroutines.RemoveAll(c => c.done);

            // Visibility here is the object's pivot lying on the main camera's screen, unlike
            // Unity, which tests the renderer's bounds against every camera.
            Camera cam = Camera.main;
            foreach (GameObject o in objects.ToArray())
            {
                if (o.destroyed || o.GetComponent<Renderer>() == null) continue;
                Vector3 p = cam == null ? Vector3.zero : cam.WorldToScreenPoint(o.transform.position);
                bool visible = cam != null && o.activeInHierarchy && p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
                if (visible == seen.Contains(o)) continue;
                if (visible) seen.Add(o); else seen.Remove(o);
                o.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible");
            }

            GUI.drawn.Clear();
            GUI.clickTaken = false;
            foreach (MonoBehaviour b in Behaviours().ToArray())
                if (b.enabled && b.started && !b.destroyed)
                {
                    GUI.matrix = Matrix4x4.identity;
                    GUI.skin = null;
                    Call(b, "OnGUI");
                }

            toDestroy.AddRange(timedDestroy.Where(t => t.time <= Time.time).Select(t => t.obj));
            timedDestroy.RemoveAll(t => t.time <= Time.time);
            foreach (Object o in toDestroy.ToArray()) Remove(o);
            toDestroy.Clear();
            objects.RemoveAll(o => o.destroyed);
            coroutines.RemoveAll(c => c.owner.destroyed);
            Input.EndFrame();
        }

        static void Remove(Object o)
        {
            o.destroyed = true;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform) Remove(child.gameObject);
                go.transform.parent?.children.Remove(go.transform);
                foreach (Component c in go.components) c.destroyed = true;
                seen.Remove(go);
            }
        }

        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            float end = Time.time + seconds - deltaTime / 2;
            while (Time.time < end) Frame(deltaTime);
        }

        // What a level load does: every GameObject goes at once, with its coroutines; all else stays.
        public static void Unload()
        {
            foreach (GameObject o in objects) Remove(o);
            objects.Clear(); coroutines.Clear(); toDestroy.Clear(); timedDestroy.Clear(); seen.Clear();
            mouseTarget = null;
        }

        public static void Reset()
        {
            Unload();
            frameCount = 0;
            Time.time = 0; Time.deltaTime = 0;
            Input.Reset();
            GUI.drawn.Clear();
            Screen.SetResolution(1280, 720, true);
            Application.Reset();
            PlayerPrefs.prefs = null;
            Random.rng = new System.Random();
            RenderSettings.ambientLight = Color.black;
        }

        // Sends a message to a behaviour's method of any access level: one that takes the value, or none.
        internal static object Call(MonoBehaviour b, string name, object value = null)
        {
            var key = (b.GetType(), name, value?.GetType());
            if (methods.TryGetValue(key, out MethodInfo m)) return Invoke(b, m, value);
            for (Type s = b.GetType(); s != null && m == null; s = s.BaseType)
                m = s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(i => i.Name == name && (i.GetParameters().Length == 0 || value != null && i.GetParameters().Length == 1 && i.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                    .OrderByDescending(i => i.GetParameters().Length).FirstOrDefault();
            return Invoke(b, methods[key] = m, value);
        }

        static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();

        static object Invoke(MonoBehaviour b, MethodInfo m, object value)
        {
            try { return m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        // As in Unity, an exception in a script is logged and the frame goes on.
        internal static void Report(Exception e) => Console.Error.WriteLine(e);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 and read-only in this stub, whereas Unity lets scripts set it.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
    }

    public enum KeyCode { None, Space, Return, Escape, LeftShift, RightShift }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static readonly bool[] buttons = new bool[3], buttonsDown = new bool[3], buttonsUp = new bool[3];
        static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition { get; set; }

        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool anyKeyDown => keysDown.Count > 0 || buttonsDown.Any(b => b);
        public static bool GetMouseButton(int button) => buttons[button];
        public static bool GetMouseButtonDown(int button) => buttonsDown[button];
        public static bool GetMouseButtonUp(int button) => buttonsUp[button];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static void SetTouches(params Touch[] t) => touches = t;

        public static void SetKey(KeyCode key, bool held)
        {
            if (held && keys.Add(key)) keysDown.Add(key);
            if (!held) keys.Remove(key);
        }

        public static void SetMouseButton(int button, bool held)
        {
            if (held && !buttons[button]) buttonsDown[button] = true;
            if (!held && buttons[button]) buttonsUp[button] = true;
            buttons[button] = held;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            Array.Clear(buttonsDown);
            Array.Clear(buttonsUp);
        }

        internal static void Reset()
        {
            EndFrame();
            axes.Clear(); keys.Clear(); Array.Clear(buttons);
            touches = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        /// <summary>
        /// The fullscreen argument is ignored here; Unity applies it.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; }
        public static string dataPath { get; set; }
        public static string persistentDataPath { get; set; }
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        public static string loadedLevelName { get; private set; }
        public static string openedURL { get; private set; }

        static Application() => Reset();

        internal static void Reset()
        {
            platform = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
            persistentDataPath = dataPath + "/persistent";
            loadedLevelName = null;
            openedURL = null;
        }

        /// <summary>
        /// Unlike Unity, no scene is unloaded or built here: the name is logged and kept for the
        /// host to act on, and OpenURL likewise only logs and records the address, opening nothing.
        /// </summary>
        public static void LoadLevel(string name) { Debug.Log("Load level: " + name); loadedLevelName = name; }
        public static void OpenURL(string url) { Debug.Log("Open URL: " + url); openedURL = url; }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output, where Unity writes to its own log.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// Settings live in a tab-separated text file under persistentDataPath, read once on first use
    /// and written only by Save; Unity keeps them in a platform store instead.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> prefs;
        static string FilePath => Application.persistentDataPath + "/PlayerPrefs.txt";

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value.ToString();
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => Prefs[key] = value;

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class SystemInfo
    {
        static string Read(string path, string fallback) => File.Exists(path) ? File.ReadAllText(path).Trim() : fallback;

        public static string deviceUniqueIdentifier => Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Read("/etc/machine-id", Environment.MachineName)))).ToLowerInvariant();
        public static string operatingSystem => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
        public static string deviceModel => Read("/sys/devices/virtual/dmi/id/product_name", Environment.MachineName);
        public static string processorType => File.Exists("/proc/cpuinfo")
            ? File.ReadLines("/proc/cpuinfo").Where(l => l.StartsWith("model name")).Select(l => l.Substring(l.IndexOf(':') + 1).Trim()).FirstOrDefault() ?? "unknown"
            : System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString();
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
    }

    public static class Random
    {
        internal static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static float Range(float min, float max) => min + (max - min) * (float)(rng.Next(0, (1 << 24) + 1) / (double)(1 << 24));
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
    }
}
