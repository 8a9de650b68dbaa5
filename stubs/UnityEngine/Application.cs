// Stand-in for Unity's platform classes: Application, Time, Debug, Screen, Input, SystemInfo, PlayerPrefs, Resources, Handheld, GUI.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, WP8Player = 20 }

    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback threadedLogHandlers;
        internal static string loadedLevelNameField = "";
        static string persistentPath;

        /// <summary>
        /// Always WindowsPlayer in this stub, while Unity reports the platform the player actually
        /// runs on, so branches for Android or iPhone are never taken here.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        /// <summary>
        /// Fixed false here, unlike Unity, which gives true when running inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string loadedLevelName { get { return loadedLevelNameField; } }
        public static int targetFrameRate { get; set; } = -1;

        /// Writable per-user folder: $UNITY_PERSISTENT_DATA_PATH, else LocalApplicationData (or temp)/unity-player.
        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null)
                {
                    string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(p))
                    {
                        string baseDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                        if (string.IsNullOrEmpty(baseDir)) baseDir = Path.GetTempPath();
                        p = Path.Combine(baseDir, "unity-player");
                    }
                    Directory.CreateDirectory(p);
                    persistentPath = p.Replace('\\', '/').TrimEnd('/');
                }
                return persistentPath;
            }
        }
        /// The player's data folder: $UNITY_DATA_PATH, else the folder of the running program + "/Data".
        public static string dataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(AppContext.BaseDirectory, "Data");
                return p.Replace('\\', '/').TrimEnd('/');
            }
        }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        public static void LoadLevel(string name) { Engine.RequestLoad(name, null); }
        public static AsyncOperation LoadLevelAsync(string name) { AsyncOperation op = new AsyncOperation(); Engine.RequestLoad(name, op); return op; }

        public static void RegisterLogCallbackThreaded(LogCallback handler) { threadedLogHandlers = handler; }

        /// Opening a URL is the desktop shell's job; the player records it in the log.
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        /// Set by Quit: the start program's frame loop ends when it sees it.
        public static bool quitRequested { get; internal set; }
        /// Writes PlayerPrefs and asks the player to stop.
        public static void Quit() { PlayerPrefs.Save(); quitRequested = true; }
    }

    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static float simRealtime;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        internal const float maximumDeltaTime = 0.3333333f;
        internal const float fixedDeltaTime = 0.02f;
        /// With a fixed frame step this is the frames' unscaled time, so runs are repeatable; otherwise the real clock.
        public static float realtimeSinceStartup { get { return Engine.FixedStep > 0 ? simRealtime : (float)clock.Elapsed.TotalSeconds; } }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            simRealtime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        /// <summary>
        /// The context object is ignored here; Unity uses it to link the message to an object in
        /// the editor.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception e) { Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? ""); }

        static readonly object gate = new object();
        static void Write(LogType type, object message, string stack = null)
        {
            string text = message == null ? "Null" : message.ToString();
            // Plain Log messages get an empty stack trace here, so a LogCallback handler receives
            // no stack for them, unlike Unity, which by default also captures a stack for Log.
            if (stack == null) stack = type == LogType.Log ? "" : new StackTrace(2, false).ToString();
            lock (gate)
            {
                if (type == LogType.Log) Console.Out.WriteLine(text);
                else Console.Error.WriteLine(type + ": " + text + (type == LogType.Exception ? Environment.NewLine + stack : ""));
            }
            Application.threadedLogHandlers?.Invoke(text, stack, type);
        }
    }

    public static class Screen
    {
        /// The window size: the game's design size (portrait 640x1136).
        public static int width { get; } = 640;
        public static int height { get; } = 1136;
    }

    public enum KeyCode { Escape = 27 }

    /// Keys: nothing feeds key presses to this player, so no key is ever down.
    public static class Input
    {
        static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();
        public static bool GetKeyDown(KeyCode key) { return downFrame.TryGetValue(key, out int f) && f == Time.frameCount; }
    }

    public static class SystemInfo
    {
        static string deviceId;
        /// A stable id for this machine and user: a hash of machine and user name.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (deviceId == null)
                {
                    byte[] h = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    deviceId = Convert.ToHexString(h).ToLowerInvariant();
                }
                return deviceId;
            }
        }
    }

    /// Key/value settings kept in memory and written by Save (and Application.Quit) to persistentDataPath/PlayerPrefs.txt.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string key = Unescape(p[1]), val = Unescape(p[2]);
                        // Only int and string values are stored and reloaded here, and a line with
                        // any other tag is skipped, while Unity's PlayerPrefs also keeps floats.
                        if (p[0] == "i" && int.TryParse(val, out int i)) values[key] = i;
                        else if (p[0] == "s") values[key] = val;
                    }
                return values;
            }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }

        public static void Save()
        {
            lock (Values)
            {
                StringBuilder b = new StringBuilder();
                foreach (KeyValuePair<string, object> kv in Values)
                {
                    string t = kv.Value is int ? "i" : "s";
                    string v = kv.Value.ToString();
                    b.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
                }
                File.WriteAllText(FilePath, b.ToString(), Encoding.UTF8);
            }
        }
        static void Set(string key, object v) { Values[key] = v; }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
    }

    /// The Resources folder of the player: files under dataPath/Resources (no assets ship with the repository).
    public static class Resources
    {
        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(Application.dataPath, "Resources");
            string baseName = Path.Combine(dir, path);
            string file = null;
            if (File.Exists(baseName)) file = baseName;
            else if (Directory.Exists(Path.GetDirectoryName(baseName)))
                foreach (string f in Directory.GetFiles(Path.GetDirectoryName(baseName), Path.GetFileName(baseName) + ".*")) { file = f; break; }
            if (file == null) return null;
            byte[] bytes = File.ReadAllBytes(file);
            // The TextAsset made here carries only a name, with no text or bytes. Any type other
            // than a text asset or a texture gives null, whereas Unity loads the asset's content
            // and any asset type from the build.
            if (type == typeof(TextAsset) || type == typeof(Object) && !IsImage(bytes)) return new TextAsset { name = Path.GetFileNameWithoutExtension(file) };
            if (typeof(Texture).IsAssignableFrom(type) || type == typeof(Object))
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                t.name = Path.GetFileNameWithoutExtension(file);
                return t;
            }
            return null;
        }
        static bool IsImage(byte[] b) { return b.Length > 4 && ((b[0] == 0x89 && b[1] == 'P') || (b[0] == 0xFF && b[1] == 0xD8)); }
        /// <summary>
        /// Finishes at once here after a garbage collection, while in Unity the returned operation
        /// completes over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { GC.Collect(); return new AsyncOperation { doneField = true }; }
    }

    public enum FullScreenMovieControlMode { CancelOnInput = 2 }

    public static class Handheld
    {
        /// A desktop player shows no full-screen movie; the call returns at once, as when the user skips it.
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { Debug.Log("PlayFullScreenMovie " + path); return false; }
    }

    public class GUIStyle
    {
        public GUIStyleState normal { get; } = new GUIStyleState();
    }
    public class GUIStyleState { public Color textColor { get; set; } = Color.black; }

    /// Immediate-mode GUI: there is no screen, so labels are drawn nowhere.
    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}
