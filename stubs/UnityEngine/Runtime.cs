// Part of the Unity engine stand-in: Time, Screen, Input, Debug, Application and Gizmos. The host
// sets the screen and the input through Host; Debug writes to the console.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static float s_TimeScale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get => s_TimeScale; set => s_TimeScale = Math.Max(0f, value); }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            realtimeSinceStartup += dt;
            deltaTime = dt * s_TimeScale;
            time += deltaTime;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen stays 1080 by 1920 until the host sets it, whereas Unity reports the real
        /// display size.
        /// </summary>
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static HashSet<int> s_Held = new HashSet<int>(), s_Down = new HashSet<int>(), s_Up = new HashSet<int>();
        static HashSet<KeyCode> s_KeysHeld = new HashSet<KeyCode>(), s_KeysDown = new HashSet<KeyCode>();
        static Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }
        public static Touch[] touches => (Touch[])s_Touches.Clone();
        public static bool GetMouseButton(int button) => s_Held.Contains(button);
        public static bool GetMouseButtonDown(int button) => s_Down.Contains(button);
        public static bool GetKeyDown(KeyCode key) => s_KeysDown.Contains(key);

        internal static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && s_Held.Add(button)) s_Down.Add(button);
            if (!pressed && s_Held.Remove(button)) s_Up.Add(button);
        }

        internal static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && s_KeysHeld.Add(key)) s_KeysDown.Add(key);
            if (!pressed) s_KeysHeld.Remove(key);
        }

        internal static void SetTouches(Touch[] touches) { s_Touches = touches ?? new Touch[0]; }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            s_KeysDown.Clear();
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.RaiseLog(text, type);
        }

        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// The context object is ignored here; in Unity it links the console entry to that object.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static List<string> s_OpenedUrls = new List<string>();
        internal static bool s_QuitRequested;

        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
        /// <summary>
        /// This is always true in this stub, while Unity gives false in edit mode.
        /// </summary>
        public static bool isPlaying => true;

        // The folder that PlayerPrefs and saves live in: the setting PERSISTENT_DATA_PATH, else a
        // folder beside the build.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// The address is only recorded and logged here; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { s_OpenedUrls.Add(url); Debug.Log("OpenURL: " + url); }

        public static void Quit()
        {
            s_QuitRequested = true;
            Engine.Quit();
        }

        /// <summary>
        /// The stack trace is always empty here, whereas Unity passes one to the handlers.
        /// </summary>
        internal static void RaiseLog(string text, LogType type) => logMessageReceived?.Invoke(text, string.Empty, type);
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// This draws nothing; Unity draws the wire cube in the Scene view.
        /// </summary>
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
