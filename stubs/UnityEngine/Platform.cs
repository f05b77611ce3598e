// Stand-in for the Unity engine's platform services: Time, Screen, Input, PlayerPrefs (kept in a file), Application, Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Unity resets this value at each level load. The stub returns time instead, so it counts
        /// from the start of the run.
        /// </summary>
        public static float timeSinceLevelLoad { get { return time; } }
        public static float timeScale = 1f;

        /// <summary>Game time follows timeScale: at 0 play, Invokes and timers stand still.</summary>
        internal static void Advance(float dt)
        {
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are writable fields holding fixed values. In Unity, Screen.width and Screen.height
        /// are read-only properties that report the real display.
        /// </summary>
        public static int width = 800;
        public static int height = 480;
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>
        /// The stub always reports LinuxPlayer, while Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>Set by Quit; the host ends when it sees it.</summary>
        public static bool quitRequested { get; private set; }
        /// <summary>
        /// Saves PlayerPrefs and only raises the flag, whereas Unity's Quit closes the player
        /// itself.
        /// </summary>
        public static void Quit() { PlayerPrefs.Save(); quitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
    }

    public enum KeyCode { None, Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>What the host feeds each frame: held and pressed keys, touches, the mouse.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> down = new HashSet<string>();
        static List<Touch> touches = new List<Touch>();
        static bool mouseDown, mouseUp, mouseHeld;
        public static Vector3 mousePosition;

        public static bool GetKey(string name) { return held.Contains(name.ToLowerInvariant()); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString().ToLowerInvariant()); }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        /// <summary>
        /// The stub tracks only button 0. Buttons 1 and 2, which Unity reports, always give false
        /// here.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        public static void HoldKey(string name, bool hold)
        {
            if (hold) { if (held.Add(name.ToLowerInvariant())) down.Add(name.ToLowerInvariant()); }
            else held.Remove(name.ToLowerInvariant());
        }
        /// <summary>Down and held for the next frame only.</summary>
        public static void TapKey(string name) { down.Add(name.ToLowerInvariant()); held.Add(name.ToLowerInvariant()); tapped.Add(name.ToLowerInvariant()); }
        static readonly HashSet<string> tapped = new HashSet<string>();
        public static void AddTouch(Touch t) { touches.Add(t); }
        public static void SetMouse(Vector3 position, bool buttonDown, bool buttonUp, bool buttonHeld)
        {
            mousePosition = position; mouseDown = buttonDown; mouseUp = buttonUp; mouseHeld = buttonHeld;
        }

        internal static void NextFrame()
        {
            down.Clear();
            foreach (string k in tapped) held.Remove(k);
            tapped.Clear();
            touches = new List<Touch>();
            mouseDown = mouseUp = false;
        }
    }

    /// <summary>Kept in the file named by PLAYERPREFS_PATH (default: PlayerPrefs.prefs in the working folder).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "PlayerPrefs.prefs"; }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return values;
                foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                {
                    string[] p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string key = Unescape(p[1]), v = Unescape(p[2]);
                    if (p[0] == "i") values[key] = int.Parse(v);
                    else if (p[0] == "f") values[key] = float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
                    else values[key] = v;
                }
                return values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char n = s[++i];
                b.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n);
            }
            return b.ToString();
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            StringBuilder b = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float ? ((float)kv.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
                b.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(FilePath, b.ToString(), new UTF8Encoding(false));
        }
    }
}
