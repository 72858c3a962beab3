// Stand-in for the Unity engine's static services (UnityEngine): Time, Input, Screen,
// Application, Debug, Resources, PlayerPrefs, Physics and GUI, headless.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>50 frames a simulated second.</summary>
    public static class Time
    {
        internal static int frameCount;
        public static float time { get { return frameCount * fixedDeltaTime; } }
        /// <summary>
        /// Every frame lasts exactly 0.02 s here, while Unity's deltaTime is the measured length of
        /// the last frame.
        /// </summary>
        public static float deltaTime { get { return fixedDeltaTime; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
    }

    public enum KeyCode
    {
        None, Escape, Equals, BackQuote,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    /// <summary>What the host sets lasts one frame, except the pointer's position.</summary>
    public static class Input
    {
        internal static bool mouseDown;
        internal static KeyCode keyDown;
        public static Vector3 mousePosition;
        /// <summary>
        /// Only the left button (0) can ever report a press in this stub; Unity reports the other
        /// buttons too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == keyDown; }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
        public static bool fullScreen;
        public static bool showCursor = true;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum RuntimePlatform { OSXPlayer, LinuxPlayer, WindowsEditor }

    public static class Application
    {
        /// <summary>Set by the host.</summary>
        public static bool isEditor;
        internal static bool quitting;
        public static RuntimePlatform platform { get { return isEditor ? RuntimePlatform.WindowsEditor : RuntimePlatform.LinuxPlayer; } }
        public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
        /// <summary>
        /// This only sets a flag for the host, where Unity closes the player.
        /// </summary>
        public static void Quit() { quitting = true; }
    }

    public static class Debug
    {
        public static void LogError(object message) { Engine.errors++; Console.Error.WriteLine("error: " + message); }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>What the host registered under the path, else a blank texture named after it.</summary>
        public static Object Load(string path)
        {
            Object found;
            if (!assets.TryGetValue(path, out found))
                assets[path] = found = new Texture2D(path.Substring(path.LastIndexOf('/') + 1));
            return found;
        }
    }

    /// <summary>Kept in a key=value text file: $PLAYERPREFS_FILE, else playerprefs.txt here.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                        foreach (var line in File.ReadAllLines(FilePath))
                        {
                            int eq = line.LastIndexOf('=');
                            if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
                        }
                }
                return values;
            }
        }

        internal static void Forget() { values = null; }

        static void Save() { File.WriteAllLines(FilePath, values.Select(kv => kv.Key + "=" + kv.Value)); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { int v; return Values.TryGetValue(key, out v) ? v : 0; }
        /// <summary>
        /// The file is rewritten on every set, whereas Unity writes its prefs out on quit or on
        /// PlayerPrefs.Save.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public static class Physics
    {
        /// <summary>Enabled colliders of active objects on the mask's layers, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (var o in Engine.objects)
            {
                if (!o.inPlay || (layerMask & (1 << o.layer)) == 0) continue;
                var c = o.collider;
                if (c == null || !c.enabled) continue;
                RaycastHit hit;
                if (Engine.Intersect(ray, Engine.Box(o.transform), out hit) && hit.distance <= distance)
                {
                    hit.collider = c;
                    hits.Add(hit);
                }
            }
            // Unity's RaycastAll gives hits in no guaranteed order; here they are sorted by
            // distance.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = RaycastAll(ray, distance, layerMask).FirstOrDefault();
            return hitInfo.collider != null;
        }
    }

    public static class GUI
    {
        internal static readonly List<string> drawn = new List<string>();

        /// <summary>
        /// Nothing is drawn; the call is only recorded as text.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image)
        {
            // Recorded with the screen's origin, bottom left.
            drawn.Add(string.Format("{0} at {1:0},{2:0}", image.name, position.x, Screen.height - position.y));
        }
    }
}
