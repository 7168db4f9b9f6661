// Stands in for Unity's runtime services: Time (frames paced by the wall clock), Debug (standard output), Application, Screen, SystemInfo, Input, Handheld, Camera.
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
        }

        public static float time => _time;
        public static float unscaledTime => _time;
        /// <summary>
        /// Unity measures realtimeSinceStartup as real elapsed time and deltaTime as the length of
        /// the last frame. Here both follow the frame count instead, and deltaTime is always 1/30
        /// s.
        /// </summary>
        public static float realtimeSinceStartup => _time;
        public static float deltaTime => Player.kFrameTime;
        public static int frameCount => _frameCount;
    }

    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception)
        {
            var frames = (exception.StackTrace ?? "").Split('\n');
            var frame = (frames.FirstOrDefault(f => !f.Trim().StartsWith("at System.")) ?? frames[0]).Trim();
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message + (string.IsNullOrEmpty(frame) ? "" : " (" + frame + ")"), exception.ToString());
        }

        private static void Write(LogType type, object message, string stackTrace = "")
        {
            var text = message == null ? "Null" : message.ToString();
            var prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "" : "Error: ";
            Player.Print(prefix + text);
            Application.RaiseLog(text, stackTrace, type);
        }
    }

    public enum SystemLanguage
    {
        English = 10
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static bool _quitRequested;

        public static event LogCallback logMessageReceivedThreaded;

        public static string persistentDataPath
        {
            get
            {
                // Unity gives a fixed per-app folder. Here the path comes from the POKERKO_DATA
                // environment variable, else a PokerKO folder in the temp directory, and it is
                // created on each read.
                var path = Environment.GetEnvironmentVariable("POKERKO_DATA");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Path.GetTempPath(), "PokerKO");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static SystemLanguage systemLanguage => SystemLanguage.English;

        // The player here runs the game's Android build (its pushes come through Google Cloud Messaging).
        public static RuntimePlatform platform => RuntimePlatform.Android;

        // Nothing is opened here.
        public static void OpenURL(string url)
        {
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
            _quitRequested = false;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            // As in Unity, a failing log handler doesn't reach the code that logged.
            try
            {
                logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
            }
            catch (Exception)
            {
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes, where Unity reports the actual screen.
        /// </summary>
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public static class SystemInfo
    {
        public static string deviceModel => "PokerKO stand-in device";
        public static string operatingSystem => Environment.OSVersion.ToString();
    }

    public enum KeyCode
    {
        Escape = 27
    }

    // The player's input: `key NAME` holds a key down for one frame, `click` presses the mouse button for one frame.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
        internal static bool _mouseDown;

        public static bool GetKeyDown(KeyCode key) => _keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && _mouseDown;

        internal static void Clear()
        {
            _keysDown.Clear();
            _mouseDown = false;
        }
    }

    public static class Handheld
    {
        /// <summary>
        /// Only a line is printed; Unity vibrates the device.
        /// </summary>
        public static void Vibrate()
        {
            Player.Print("Handheld: vibrate");
        }
    }

    public class Camera : Behaviour
    {
    }
}
