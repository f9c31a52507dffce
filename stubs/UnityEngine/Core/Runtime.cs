// Stand-in for Unity's Time, Input, Screen, Application, SystemInfo, Debug and attributes (UnityEngine); no engine here.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static float dt;
        internal static bool inFixed;
        public static float deltaTime => inFixed ? fixedDeltaTime : dt;
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// This is the host-stepped unscaled time, so it stays the same within a frame; Unity's
        /// value is real wall-clock time that keeps advancing during a frame.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        internal static void Advance(float step)
        {
            unscaledDeltaTime = step; unscaledTime += step;
            dt = step * timeScale; time += dt; frameCount++;
        }
        internal static void ResetTime() { dt = unscaledDeltaTime = time = unscaledTime = fixedTime = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Print = 316, Mouse0 = 323, Mouse1, Mouse2
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), now = new HashSet<KeyCode>(), prev = new HashSet<KeyCode>();
        static Touch[] touchList = new Touch[0];
        static Vector3 mouse;

        // host side
        public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
        public static void SetTouches(params Touch[] touches) { touchList = touches; }
        public static void SetMousePosition(Vector3 position) { mouse = position; }
        internal static void Clear() { held.Clear(); now.Clear(); prev.Clear(); touchList = new Touch[0]; mouse = Vector3.zero; }
        internal static void NextFrame() { prev.Clear(); prev.UnionWith(now); now.Clear(); now.UnionWith(held); }

        public static bool GetKey(KeyCode key) => now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !prev.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !now.Contains(key) && prev.Contains(key);
        public static bool anyKeyDown { get { foreach (KeyCode k in now) if (!prev.Contains(k)) return true; return false; } }
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static Vector3 mousePosition => mouse;
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed sizes that the host may overwrite; in Unity, width and height are
        /// read-only and report the actual screen or window.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public static string persistentDataPath => Engine.DataPath;
        public static string temporaryCachePath { get { string p = Path.Combine(Engine.DataPath, "Cache"); Directory.CreateDirectory(p); return p; } }
        /// <summary>
        /// This is a fixed string, whereas Unity returns the bundle identifier from the player
        /// settings.
        /// </summary>
        public static string identifier => "com.example.snake";
        /// <summary>
        /// This is settable and starts as English, whereas Unity's is read-only and reports the
        /// device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        // host side
        public static Action<string, object[]> ExternalCallHook;
        public static List<string> OpenedUrls { get; } = new List<string>();
        public static bool QuitRequested { get; private set; }
        internal static void ResetState() { OpenedUrls.Clear(); QuitRequested = false; systemLanguage = SystemLanguage.English; }

        /// <summary>
        /// This only logs and records the URL; Unity opens it in the browser or the matching app.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); OpenedUrls.Add(url); }
        /// <summary>
        /// This only logs and sets a flag; Unity closes the running player.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); QuitRequested = true; }
        public static void ExternalCall(string functionName, params object[] args)
        {
            Debug.Log("Application.ExternalCall: " + functionName + "(" + string.Join(", ", args ?? new object[0]) + ")");
            ExternalCallHook?.Invoke(functionName, args);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string f = Path.Combine(Engine.DataPath, "DeviceId.txt");
                // This is a random id kept in a file under the data path, so a new data path gives
                // a new id; Unity derives it from the device.
                if (!File.Exists(f)) File.WriteAllText(f, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(f).Trim();
            }
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Every level goes to standard output with a text prefix, and the context object is
        /// ignored; Unity keeps the message text unchanged, stores the level on the log entry, and
        /// uses the context to point at the object in the editor.
        /// </summary>
        static void Write(string prefix, object message)
        {
            string line = prefix + (message ?? "Null");
            Console.Out.WriteLine(line);
            Engine.RaiseLog(line);
        }
        public static void Log(object message, Object context = null) => Write("", message);
        public static void LogWarning(object message, Object context = null) => Write("Warning: ", message);
        public static void LogError(object message, Object context = null) => Write("Error: ", message);
        public static void LogException(Exception exception, Object context = null) => Write("Exception: ", exception);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
    }

    public class UnityException : Exception { public UnityException(string message) : base(message) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
}
