// Stand-in for Unity's engine (UnityEngine): Application, Debug, PlayerPrefs, Screen, SystemInfo.
// Logs go to the console and to the registered log callbacks; PlayerPrefs are kept in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        static readonly List<LogCallback> s_callbacks = new List<LogCallback>();

        public static bool isPlaying => true;
        public static string dataPath => Dir(PlayerLoop.DataPath);
        public static string persistentDataPath => Dir(PlayerLoop.PersistentDataPath);
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        static string Dir(string p) { Directory.CreateDirectory(p); return p; }
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Korean;
        public static int targetFrameRate { get; set; } = -1;
        public static string version => "1.0";

        public static void Quit() => PlayerLoop.QuitRequested = true;
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        public static void CaptureScreenshot(string filename) { }
        public static void CaptureScreenshot(string filename, int superSize) { }

        public static string loadedLevelName { get; private set; } = "";
        public static int loadedLevel { get; private set; } = -1;
        internal static void SetLevel(string name, int index) { loadedLevelName = name; loadedLevel = index; }
        public static void LoadLevel(string name) => PlayerLoop.RequestLevel(name, false);
        public static void LoadLevel(int index) => LoadLevel(PlayerLoop.LevelName(index));
        public static AsyncOperation LoadLevelAsync(string name) => PlayerLoop.RequestLevel(name, false);
        public static AsyncOperation LoadLevelAsync(int index) => LoadLevelAsync(PlayerLoop.LevelName(index));

        public static void RegisterLogCallback(LogCallback handler) { s_callbacks.Clear(); if (handler != null) s_callbacks.Add(handler); }
        public static event LogCallback logMessageReceived
        {
            add { s_callbacks.Add(value); }
            remove { s_callbacks.Remove(value); }
        }
        internal static void Dispatch(string condition, string stackTrace, LogType type)
        {
            foreach (var cb in s_callbacks.ToArray())
            {
                try { cb(condition, stackTrace, type); }
                catch (Exception e) { Console.Error.WriteLine("Log callback failed: " + e); }
            }
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild => true;
        [ThreadStatic] static bool t_inLog;

        static void Write(LogType type, object message, Object context, string stack = null)
        {
            var text = message?.ToString() ?? "Null";
            var line = type == LogType.Log ? text : type + ": " + text;
            if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
                Console.Error.WriteLine(string.IsNullOrEmpty(stack) ? line : line + Environment.NewLine + stack);
            else Console.WriteLine(line);
            if (t_inLog) return;
            t_inLog = true;
            try { Application.Dispatch(text, stack ?? "", type); }
            finally { t_inLog = false; }
        }
        public static void Log(object message) => Write(LogType.Log, message, null);
        public static void Log(object message, Object context) => Write(LogType.Log, message, context);
        public static void LogWarning(object message) => Write(LogType.Warning, message, null);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message, context);
        public static void LogError(object message) => Write(LogType.Error, message, null);
        public static void LogError(object message, Object context) => Write(LogType.Error, message, context);
        public static void LogException(Exception exception) => LogException(exception, null);
        public static void LogException(Exception exception, Object context)
            => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, context, exception.StackTrace);
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", null); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message, null); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
    }

    // Kept in a file "playerprefs.txt" in the folder named by UNITY_PLAYERPREFS_PATH, else persistentDataPath.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_values;
        static bool s_dirty;

        static string FilePath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_PATH");
                if (string.IsNullOrEmpty(dir)) dir = Application.persistentDataPath;
                Directory.CreateDirectory(dir);
                return Path.Combine(dir, "playerprefs.txt");
            }
        }
        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values != null) return s_values;
                s_values = new Dictionary<string, object>();
                var path = FilePath;
                if (File.Exists(path))
                    foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        var key = Unescape(p[0]); var v = Unescape(p[2]);
                        var inv = System.Globalization.CultureInfo.InvariantCulture;
                        s_values[key] = p[1] == "i" ? int.Parse(v, inv) : p[1] == "f" ? float.Parse(v, inv) : (object)v;
                    }
                return s_values;
            }
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }
        static void Set(string key, object v) { Values[key] = v; s_dirty = true; }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) s_dirty = true; }
        public static void DeleteAll() { Values.Clear(); s_dirty = true; }
        public static void Save() { s_dirty = true; Flush(); }
        internal static void Flush()
        {
            if (!s_dirty || s_values == null) return;
            s_dirty = false;
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            var sb = new StringBuilder();
            foreach (var kv in s_values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                var val = kv.Value is float f ? f.ToString("R", inv) : Convert.ToString(kv.Value, inv);
                sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(val)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static float dpi => 160f;
        public static int sleepTimeout { get; set; } = -2;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
        public static void SetResolution(int w, int h, bool full, int preferredRefreshRate) => SetResolution(w, h, full);
    }

    public static class SystemInfo
    {
        public static string deviceModel => "Headless";
        public static string operatingSystem => Environment.OSVersion.ToString();
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }
}
