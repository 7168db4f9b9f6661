// Stands in for Unity's runtime services: Time (simulated clock), Debug (standard output), Application, PlayerPrefs, Screen, SystemInfo, Input, Handheld, Camera.
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static float _time;
        internal static int _frameCount;
        private static long _ticks;

        // The clock counts frames, so that it does not drift.
        internal static void Tick()
        {
            _ticks++;
            _time = (float)Math.Round(_ticks * (double)Player.kFrameTime, 5);
        }

        internal static void Reset()
        {
            _ticks = 0;
            _time = 0f;
            _frameCount = 0;
            timeScale = 1f;
        }

        public static float time => _time;
        public static float unscaledTime => _time;
        public static float realtimeSinceStartup => _time;
        public static float deltaTime => Player.kFrameTime * timeScale;
        public static float unscaledDeltaTime => Player.kFrameTime;
        public static int frameCount => _frameCount;
        public static float timeScale { get; set; } = 1f;
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        public static bool isDebugBuild => true;

        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception) => LogException(exception, null);

        public static void LogException(Exception exception, Object context)
        {
            var frames = (exception.StackTrace ?? "").Split('\n');
            var frame = (frames.FirstOrDefault(f => !f.Trim().StartsWith("at System.")) ?? frames[0]).Trim();
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message + (string.IsNullOrEmpty(frame) ? "" : " (" + frame + ")"), exception.ToString());
        }

        public static void Assert(bool condition, object message = null)
        {
            if (!condition)
            {
                Write(LogType.Assert, message ?? "Assertion failed");
            }
        }

        private static void Write(LogType type, object message, string stackTrace = "")
        {
            var text = message == null ? "Null" : message.ToString();
            var prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "" : "Error: ";
            Player.Print(prefix + text);
            Application.RaiseLog(text, stackTrace, type);
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Russian = 30,
        Spanish = 34,
        Unknown = 42
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static readonly List<string> _openedUrls = new List<string>();
        internal static bool _quitRequested;

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;

        // The URLs the game asked to open, in order (nothing is opened here).
        public static IList<string> OpenedUrls => _openedUrls;

        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("POKERKO_DATA");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Path.GetTempPath(), "PokerKO");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string temporaryCachePath => Path.GetTempPath();
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => true;
        public static string version => "1.0";
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = (int)Math.Round(1f / Player.kFrameTime);
        public static bool runInBackground { get; set; }

        public static void OpenURL(string url)
        {
            _openedUrls.Add(url);
            Player.Print("OpenURL: " + url);
        }

        // Ends Player.Run after the current command.
        public static void Quit()
        {
            _quitRequested = true;
            Player.Print("Application.Quit");
        }

        internal static void Reset()
        {
            _openedUrls.Clear();
            _quitRequested = false;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            // As in Unity, a failing log handler doesn't reach the code that logged.
            try
            {
                logMessageReceived?.Invoke(condition, stackTrace, type);
                logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
            }
            catch (Exception)
            {
            }
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public static bool HasKey(string key) => _values.ContainsKey(key);
        public static void DeleteKey(string key) => _values.Remove(key);
        public static void DeleteAll() => _values.Clear();
        public static void Save() { }
        public static void SetInt(string key, int value) => _values[key] = value;
        public static void SetFloat(string key, float value) => _values[key] = value;
        public static void SetString(string key, string value) => _values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);

        private static T Get<T>(string key, T defaultValue)
        {
            object value;
            return _values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        public static float dpi => 160f;
    }

    public static class SystemInfo
    {
        public static string deviceModel => "PokerKO stand-in device";
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static string deviceUniqueIdentifier => "standin-" + ((uint)Environment.MachineName.GetHashCode()).ToString("x8");
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Home = 278,
        End = 279,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2
    }

    // The player's input: `key NAME` holds a key down for one frame, `click` presses the mouse button for one frame.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
        internal static bool _mouseDown;

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => 0;
        public static bool anyKeyDown => _keysDown.Count > 0 || _mouseDown;

        public static bool GetKeyDown(KeyCode key) => _keysDown.Contains(key);
        public static bool GetKey(KeyCode key) => _keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetMouseButtonDown(int button) => button == 0 && _mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && _mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && _mouseDown;

        internal static void Clear()
        {
            _keysDown.Clear();
            _mouseDown = false;
        }
    }

    public static class Handheld
    {
        public static int VibrationCount { get; private set; }

        public static void Vibrate()
        {
            VibrationCount++;
            Player.Print("Handheld: vibrate");
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectOfType<Camera>();
    }
}
